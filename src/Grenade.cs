using UnityEngine;

public class Grenade : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 direction = GetComponent<Rigidbody2D>().velocity.normalized;
 
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
 
        transform.rotation = Quaternion.AngleAxis(angle-180, Vector3.forward); 
	}
}
