/*
 * Steers by the side of the craft that is pressed. Pressing left of it spins it counterclockwise
 * and pressing right spins it clockwise, both with double thrust along its up axis. With no press,
 * thrust drops to half.
 */
using UnityEngine;

public class TurnControls : ControlScheme {
	private PlayerLogic playerLogic;
	private float baseForce;

	private int move = 0; 
	
	public override void OnStart () {
		playerLogic = GetComponent<PlayerLogic>();
		playerLogic.RigidBody.gravityScale = 0.75f;
		
		float totalMass = 0;
		var bodies = GetComponentsInChildren<Rigidbody2D>();
		foreach (var body in bodies) {
			totalMass += body.mass;
		}
		// Weight of the craft and its child bodies at full gravity: total mass 2 with gravity 9.81
		// gives 19.62, so pressing pushes 39.24 and idling pushes 9.81.
		baseForce = totalMass * Physics2D.gravity.magnitude;
	}

	public override bool ReadControls() {

		Vector2 pos = new Vector2();
		
		if(Input.GetMouseButton(0)){
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}else if(Input.touchCount > 0){
			pos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
		}else{
			move = 0;
			return false;
		}
		
		if(pos.x < transform.position.x)
			move = 1;
		else if(pos.x > transform.position.x)
			move = 2;
		
		return true;
	}
	
	public override void MovePlayer() {
		if (playerLogic == null) return;

		var force = baseForce;
		if (move == 1) {
			playerLogic.RigidBody.AddTorque(1000);
			force *= 2;
		}
		else if (move == 2) {
			playerLogic.RigidBody.AddTorque(-1000);
			force *= 2;
		} else {
			force *= 0.5f;
		}
		
		Debug.DrawRay(transform.position, transform.up);
		playerLogic.RigidBody.AddForce(transform.up * force);
	}
}
