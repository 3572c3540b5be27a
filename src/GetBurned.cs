/*
 * Tracks whether an object is burned, shown by tinting its sprite and, for explosions, by turning
 * on emission in a child particle system.
 */
using UnityEngine;

public class GetBurned : MonoBehaviour {

	private float stateTime;

	public bool isBurned;
	public Color burnedColor;

    public GameObject burnedParticlePrefab;
    private GameObject burnedParticleInstance;

    private SpriteRenderer sr;
    private Color originalColor;

    void Start()
    {
        // The particle instance is parented to this object so that it follows it, and it starts
        // with emission off.
        burnedParticleInstance = Instantiate(burnedParticlePrefab, transform.position, Quaternion.identity);
        burnedParticleInstance.transform.parent = this.transform;

        burnedParticleInstance.GetComponent<ParticleSystem>().enableEmission = false;

        sr = GetComponent<SpriteRenderer>();
        // The starting sprite colour is kept so that NotBurned can restore it.
        originalColor = sr.color;
    }
	
	// Update is called once per frame
	void Update () {
		// stateTime counts seconds since the last state change, and each of the setters below
		// resets it.
		stateTime += Time.deltaTime;
	}

	public void NotBurned() {
		isBurned = false;
		stateTime = 0f;
        burnedParticleInstance.GetComponent<ParticleSystem>().enableEmission = false;
        sr.color = originalColor;
	}

	public void ApplyExplosionEffect(){
		isBurned = true;
		stateTime = 0f;
        burnedParticleInstance.GetComponent<ParticleSystem>().enableEmission = true;
        sr.color = burnedColor;
	}

    /// <summary>
    /// Unlike ApplyExplosionEffect, this only tints the sprite and leaves the particle emission as
    /// it is.
    /// </summary>
    public void ApplyBurnedEffect() {
        isBurned = true;
		stateTime = 0f;
		sr.color = burnedColor;
    }
}
