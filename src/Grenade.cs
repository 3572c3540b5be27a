using UnityEngine;

public class Grenade : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 speed = GetComponent<Rigidbody2D>().velocity.normalized;
 
        float angle = Mathf.Atan2(speed.y, speed.x) * Mathf.Rad2Deg;
 
        transform.rotation = Quaternion.AngleAxis(angle-180, Vector3.forward); 
	}
}
