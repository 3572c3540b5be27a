/*
 * When triggered, hands its Rigidbody2D back to the physics engine so that forces move it.
 */
using UnityEngine;
using CydeVik.Log;

public class TrapBallTriggerable : Triggerable {
	public override void OnTrigger(){

		
		DebugLog.Log ("On trigger!");
		GetComponent<Rigidbody2D> ().isKinematic = false;
	}

	void Start () {
	}
	
	void Update () {

	}
}
