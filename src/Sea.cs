/*
 * Makes a 2D trigger act as water. Anything entering it spawns a splash at the surface, with a
 * particle rate and sound volume scaled by its speed. A body with a Rigidbody2D that stays inside
 * is pushed upward in proportion to its depth and mass, and its drag is raised.
 */
using UnityEngine;

public class Sea : MonoBehaviour {
	public GameObject seaSplash;
	private int count;

	void FixedUpdate () {
	}

	void OnTriggerEnter2D (Collider2D collider){

		BoxCollider2D seaCollider = GetComponent<BoxCollider2D> ();
		// The splash sits at the entering object's x. Its y is the top edge of the sea box: the
		// box centre's y plus half the box height.
		Vector3 surfacePoint =  new Vector3(collider.transform.position.x, seaCollider.transform.position.y + seaCollider.bounds.extents.y, 0);

		GameObject splash = Instantiate(seaSplash);
		ParticleSystem ps = splash.GetComponent<ParticleSystem>();

		Rigidbody2D body = collider.GetComponent<Rigidbody2D>();
		// Objects without a Rigidbody2D count as moving at 2.5. A body at speed 4 multiplies the
		// prefab's emission rate by 4.
		float velocity = body != null ? body.velocity.magnitude : 2.5f;

		ps.emissionRate *= velocity;

		// The splash plays a sound unless the object is a child of a "Ladder"-tagged parent and is
		// not itself tagged "Ladder". A silent splash is destroyed after 5 seconds, the same delay
		// SeaSplash uses.
		if(collider.gameObject.transform.parent == null || collider.gameObject.transform.parent.tag != "Ladder" || collider.gameObject.tag == "Ladder")
		{
			splash.GetComponent<SeaSplash>().Init(velocity); //Generates sound
		}
		else
		{
			Destroy(splash, 5.0f); //No sound: removed after SeaSplash's delay
		}

		splash.transform.position = surfacePoint + Vector3.up * 0.2f;

	}

	void OnTriggerExit2D (Collider2D collider){
		return;
	}

	void OnTriggerStay2D(Collider2D collider){
		Rigidbody2D body = collider.GetComponent<Rigidbody2D> ();
		BoxCollider2D seaCollider = GetComponent<BoxCollider2D> ();

		// This is the depth below the surface plus 0.5. With the surface at y = 1 and the object
		// at y = 0, dist is 1.5, and a mass of 2 gives an upward force of 1.5 × 2 × 20 = 60.
		// Objects more than 0.5 above the surface get a negative value.
		float dist = 0.5f + transform.position.y + seaCollider.bounds.extents.y - collider.transform.position.y;

		if(body != null)
		{
			dist *= body.mass * 20;

			Vector2 v = new Vector2(0, dist);
			Debug.DrawRay (body.position, v);
			body.AddForce(v);
			// Drag is set on every physics step while the body is inside, and nothing in this
			// class restores it on exit.
			body.drag = 0.75f;
			body.angularDrag = 0.75f;
		}
	}



}
