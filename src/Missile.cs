/*
 * Drives a missile. Each physics step it pushes the body along its local negative x axis and, once
 * its lifetime has passed, starts the ExplodeOnHit explosion. Hitting the Player layer while the
 * player is still alive reports a SURVIVE_MISSILE_HIT mission event.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
	public Vector2 centerOfMass;
	public float speed;
	public float lifetime;
	public bool hitPlayer = false;

	private float stateTime = 0f;
	
	void Start() {
		// Moves the body's centre of mass to the configured offset, which changes how the applied
		// force turns the missile.
		transform.GetComponent<Rigidbody2D>().centerOfMass = centerOfMass;
	}
	
	void FixedUpdate() {
		stateTime += Time.fixedDeltaTime;
		
		transform.GetComponent<Rigidbody2D>().AddForce(-transform.right * speed);
		if(stateTime > lifetime) {
			StartCoroutine(transform.GetComponent<ExplodeOnHit>().Explode(0));
		}
	}

    public void ApplyExplosionEffect() {
        StartCoroutine(this.GetComponent<ExplodeOnHit>().Explode(0));
    }

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.layer == LayerMask.NameToLayer("Player")) {
            if (!GameObject.FindObjectOfType<PlayerLogic>().IsDead()) {
				MissionManager.Event(new MissionEvent(MissionEventType.SURVIVE_MISSILE_HIT));
            }
        }
    }
}
