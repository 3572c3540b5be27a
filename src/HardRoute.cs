/*
 * Marks a risky route that pays out once. When a player collider leaves its trigger, the player is
 * rewarded, the indicator is hidden, and effect and coin prefabs are spawned.
 */
using UnityEngine;

public class HardRoute : MonoBehaviour {
	public bool passed = false;

	private ParticleSystem indicatingParticle;
	public GameObject passedPrefab;

	public GameObject coinPrefab;

    public float grantDelay = 1.0f;

	// Use this for initialization
	void Start () {
		indicatingParticle = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Exit is used rather than enter, so the reward comes once the player has passed through the
	/// trigger.
	/// </summary>
	public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            // passed limits each route to a single payout.
            if (!passed && collision.gameObject.GetComponentInParent<PlayerLogic>() != null)
            {
                int coins = collision.gameObject.GetComponentInParent<PlayerLogic>().OnTraverseHardRoute();
                // The particle system sits on this same object, so this deactivates the route
                // object itself. The rest of the method still runs.
                indicatingParticle.gameObject.SetActive(false);
                passed = true;

                Instantiate(passedPrefab, transform.position, transform.rotation);
                GameObject coinSpawner = Instantiate(coinPrefab, transform.position, transform.rotation);
                // The coin count returned by the player sets how many coins the spawner shows.
                coinSpawner.GetComponent<ConstantSpawner>().spawnCount = coins;
            }
        }
    }
}
