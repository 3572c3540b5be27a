/*
 * Makes an object wet for maxWetTime seconds after it touches a sea-tagged trigger, with dripping
 * particles while it stays wet. The same contact also clears a burn from a GetBurned component on
 * the same object.
 */
using UnityEngine;


public class GetWet : MonoBehaviour {

	public float maxWetTime;

	public bool isWet;

	private float stateTime;
    public GameObject waterDropParticlePrefab;
    private GameObject waterDropParticleInstance;
    private bool cleansed;

    // Use this for initialization
    void Start () {
        waterDropParticleInstance = Instantiate(waterDropParticlePrefab, transform.position, Quaternion.identity);
        waterDropParticleInstance.transform.SetParent(transform);
        waterDropParticleInstance.GetComponent<ParticleSystem>().Stop();
    }
	
	// Update is called once per frame
	void Update () {
		// stateTime runs all the time, but wetness ends only once it passes maxWetTime after the
		// last sea contact. Entering the sea again resets the timer and so extends the wet spell.
		stateTime += Time.deltaTime;
		if (isWet && stateTime > maxWetTime) {
			isWet = false;
			stateTime = 0;
            waterDropParticleInstance.GetComponent<ParticleSystem>().Stop();
        }
	}

	// things with collider will trigger this, applying the wetness effect on the human/choppa
	public void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == Constants.TAG_SEA) {
			isWet = true;
			stateTime = 0;
            waterDropParticleInstance.GetComponent<ParticleSystem>().Play();
            GetBurned burn = GetComponent<GetBurned>();
            if (burn != null && burn.isBurned)
            {
                // cleansed lets the PERSON_CLEANSED mission event fire at most once per component,
                // while the burn is cleared on every sea entry that finds the object burned.
                if (!cleansed)
                    MissionManager.Event(new MissionEvent(MissionEventType.PERSON_CLEANSED));
                cleansed = true;
                burn.NotBurned();
            }
		}
	}
}
