/*
 * Casts a ray straight down each frame and keeps one particle instance at the hit point, emitting
 * more the closer the ground is. Emission drops to zero when nothing is hit or the player is dead.
 */
using UnityEngine;

public class RaycastWindParticles : MonoBehaviour 
{
	public bool usePlayerState = true;

	public float minDistance;
	public float emissionRate;
	public LayerMask mask;
	public GameObject particlePrefab;

	public bool collideWithTriggers;

	private GameObject particleInstance;
	private PlayerLogic player;

	// Use this for initialization
	void Start () 
	{
		if(usePlayerState)
		{
			player = FindObjectOfType(typeof(PlayerLogic)) as PlayerLogic;
		}
	}

	// Update is called once per frame
	void Update()
	{
		RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, Vector2.down, minDistance, mask.value);

		// By precedence this reads as (usePlayerState and player alive) or player state ignored,
		// and a hit is needed either way.
		if((usePlayerState && !player.IsDead() || !usePlayerState) && hitInfo.collider != null)
		{
			// Triggers, unless collideWithTriggers is set, and this object's own collider return
			// early without touching the instance.
			if((!collideWithTriggers && hitInfo.collider.isTrigger) || hitInfo.collider.transform == transform)
			{
				return;
			}

			float hitDistance = Vector2.Distance(transform.position, hitInfo.point);

			if(!particleInstance)
			{
				particleInstance = Instantiate(particlePrefab, hitInfo.point, particlePrefab.transform.rotation);
			}
			particleInstance.transform.position = hitInfo.point;
			// For example, minDistance 4 and a hit 1 unit away give 3 * emissionRate.
			particleInstance.GetComponent<ParticleSystem>().emissionRate = (minDistance - hitDistance) * emissionRate;
		}
		else
		{
			if(particleInstance)
			{
				particleInstance.GetComponent<ParticleSystem>().emissionRate = 0;
			}
		}
	}
}
