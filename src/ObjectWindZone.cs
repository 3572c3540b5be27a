/*
 * Pushes bodies inside this trigger with windForce, weakened with distance from the zone's origin
 * and optionally turned by the zone's rotation.
 */
using UnityEngine;

public class ObjectWindZone : MonoBehaviour {

	public Vector2 windForce;
    public bool useRotation;

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerLogic player = other.GetComponentInParent<PlayerLogic>();
            if (player != null)
            {
                AddWindForce(player.RigidBody);
            }
        }

        var rigidBody = other.GetComponent<Rigidbody2D>();
        if (rigidBody != null)
        {

            AddWindForce(rigidBody);

        }


    }

    private void AddWindForce(Rigidbody2D rigidBody)
    {
        // For example, at distance 5 the falloff is 3, so a windForce of (10, 0) with
        // fixedDeltaTime 0.02 adds (0.6, 0) per physics step.
        float falloff = 15f / Vector2.Distance(transform.position, rigidBody.position);

        Vector3 force = (useRotation ? transform.rotation : Quaternion.identity) * windForce * falloff * Time.fixedDeltaTime;
        rigidBody.AddForce(force);


    }
}
