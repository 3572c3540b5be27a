/*
 * Shakes the main camera's FollowPlayer each frame while the player is inside range of this
 * object, harder the nearer it is. A missing or dead player is searched for again each frame.
 */
using UnityEngine;

public class PositionalScreenShake : MonoBehaviour {

	private PlayerLogic player;
	public float range = 5f;
	public float intensity = 0.02f;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(player == null || player.IsDead())
		{
			player = FindObjectOfType<PlayerLogic>();
		}
		if(player == null)
		{
			return;
		}

		if(Vector2.Distance(transform.position, player.transform.position) < range)
		{
			// Range over distance scales the shake, so range 5 at distance 2.5 doubles it to 0.04
			// at 60 fps; the deltaTime * 60 factor ties the amount to frame time.
			float multiplyIntensityBy = range / Vector2.Distance(transform.position, player.transform.position);

			if(Camera.main != null)
			{
				FollowPlayer fp = Camera.main.GetComponent<FollowPlayer>();
				if(fp != null)
				{
					fp.DoScreenShake(intensity * multiplyIntensityBy * (Time.deltaTime * 60f));
				}
			}
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, range);
	}
}
