/*
 * Stops the crank's box collider from colliding with the hull's polygon collider.
 */
using UnityEngine;

public class OilPump : MonoBehaviour {
    public GameObject crank;
    public GameObject hull;

	void Start () {
        Physics2D.IgnoreCollision(crank.GetComponent<BoxCollider2D>(), hull.GetComponent<PolygonCollider2D>());
	}
	
	void Update () {
	
	}
}
