/*
 * Drips oil on a fixed period: every spawnTime seconds it replays both particle systems and plays
 * a random drop sound from a positional audio source.
 */
using UnityEngine;

public class OilSpiller : MonoBehaviour {
    public ParticleSystem initialParticle;
    public ParticleSystem oilSpawningParticle;
    private int lastCount;
    public float spawnTime = 5f;
    public float timer;
    private AudioSource audioSource;
    public AudioClip[] dropSounds;

	void Start () {
        lastCount = 0;



        audioSource = Utils.AddPositionalAudioSource(gameObject);
        initialParticle.startLifetime = spawnTime; 
    }
	
	void Update () {

        timer += Time.deltaTime;

        if(timer > spawnTime) {
            oilSpawningParticle.Play();

            audioSource.PlayOneShot(Utils.GetRandom<AudioClip>(dropSounds));
            // Resetting to zero drops any overshoot past spawnTime.
            timer = 0;
            initialParticle.Play();
        }
	}


}
