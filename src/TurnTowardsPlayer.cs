/*
 * Flips this object's horizontal scale once, on the first physics step that finds the
 * Player-tagged object to its right; turned then blocks any further flip.
 */
using UnityEngine;

public class TurnTowardsPlayer : MonoBehaviour
{
	public bool turned = false;

	private GameObject player;
	
	void Start ()
	{
	}

	void FixedUpdate ()
	{
		if (!player) {
			player = GameObject.FindWithTag ("Player");
		}
		
		if (!turned && player) {
			if (player.transform.position.x > transform.position.x) {
				transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}
			turned = true;
		}
	}
}
