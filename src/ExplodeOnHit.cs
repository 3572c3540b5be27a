using UnityEngine;
using System.Collections;

// On missiles, barrels and grenades: once, after an optional delay, spawns the explosion, sends
// ApplyExplosionEffect to every object within radius and destroys its own object.
public class ExplodeOnHit : MonoBehaviour {

	public GameObject explosionPrefab;
	public float radius = 2f;

	private bool exploding;

	void OnCollisionEnter2D(Collision2D collision) {
		StartCoroutine(Explode(0f));
	}

	public IEnumerator Explode(float delay) {
		if (exploding) {
			yield break;
		}
		exploding = true;
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		if (explosionPrefab != null) {
			Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		}
		// Every object of the scene within radius is reached, whatever colliders it has.
		foreach (Transform other in FindObjectsOfType<Transform>()) {
			if (other != null && other != transform && Vector2.Distance(other.position, transform.position) <= radius) {
				other.SendMessage("ApplyExplosionEffect", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (gameObject.tag == Constants.TAG_EXPLOSIVE) {
			MissionManager.Event(new MissionEvent(MissionEventType.BARREL_EXPLODE));
		}
		Destroy(gameObject);
	}
}
