/*
 * Keeps a body moving sideways at a fixed speed and turns it round at walls. Each physics step
 * pushes it along direction, rescales its velocity to constantSpeed, and flips both the sprite and
 * the direction when a linecast to the WallCheck child hits the wall layer.
 */
using UnityEngine;

public class HumanRunning : MonoBehaviour
{
    private Rigidbody2D rb;

    private Transform wallCheck;

    private Vector2 direction = Vector2.right;

    public float constantSpeed;

    // Use this for initialization
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        wallCheck = transform.Find("WallCheck");
	}

    // Update is called once per frame
    void FixedUpdate() {
        rb.AddForce (direction * constantSpeed);
		
        // Only the magnitude is forced; e.g. constantSpeed 3 with velocity (4, 0) gives (3, 0),
        // and a zero velocity stays zero because its normalized form is zero.
        rb.velocity = constantSpeed * rb.velocity.normalized;

        if (Physics2D.Linecast(transform.position, wallCheck.position, 1 << LayerMask.NameToLayer(Constants.WALL)))
        {
            Flip();
        }

        CydeVik.Log.DebugLog.Log("Direction : {}", direction.ToString());
        CydeVik.Log.DebugLog.Log("Velocity : {}", rb.velocity.ToString());
    }

    private void Flip()
    {
        Vector3 s = transform.localScale;
        s.x *= -1.0f;
        transform.localScale = s;
        direction *= -1;
    }


	
}
