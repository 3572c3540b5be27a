/*
 * On start, adds a random rotation about z between startAngle and endAngle (0 to 360 by default)
 * to the current rotation.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	public float startAngle;
	public float endAngle = 360;

	// Use this for initialization
	void Start () 
	{
		transform.Rotate(new Vector3(0, 0, Random.Range(startAngle, endAngle)));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
