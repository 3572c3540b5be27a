using UnityEngine;
using System.Collections;

public class SeaSplash : MonoBehaviour {

	private const float delay = 5.0f;      //How long each sound will be delayed before being destroyed

	public AudioClip[] splashClips;        //Splash sound clips

	public void Init(float velocity) {     //Called only from collision with the sea, other collisions should be ignored

		AudioSource source = Utils.AddPositionalAudioSource(gameObject);
		source.volume = source.volume * velocity / 10;

		source.clip = Utils.GetRandom(splashClips);
		source.Play();

		StartCoroutine(WaitAndDestroy());
	}

	private IEnumerator WaitAndDestroy(){
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}
}
