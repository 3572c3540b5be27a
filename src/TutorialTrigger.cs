/*
 * When an object on the Player layer enters, this can stop the player and tween its body to this
 * trigger's centre over 0.25 s. It then hides disabledObjects and shows enabledObjects, so an
 * object in both lists ends up shown.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialTrigger : MonoBehaviour
{

	public GameObject[] enabledObjects;
	public GameObject[] disabledObjects;

	public bool snapToPosition;

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void OnTriggerEnter2D (Collider2D collision)
	{
		LayerMask playerLayer = LayerMask.NameToLayer ("Player");
		if (collision.gameObject.layer == playerLayer) {
			

			if (snapToPosition) {
				var player = FindObjectOfType<PlayerLogic> ();
				player.RigidBody.velocity = new Vector2(0, 0);
				player.RigidBody.DOMove (transform.position, 0.25f);
			}

			foreach (var go in disabledObjects) {
				go.SetActive (false);
			}
			foreach (var go in enabledObjects) {
				go.SetActive (true);
			}
		}
	}
}
