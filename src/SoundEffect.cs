/*
 * On every 2D collision it adds another positional audio source and plays a random clip.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

	public AudioClip[] clips;

	void OnCollisionEnter2D(Collision2D collision){
		AudioSource source = Utils.AddPositionalAudioSource(gameObject);
		source.clip = Utils.GetRandom(clips);
		source.Play();
	}
}
