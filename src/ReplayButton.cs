/*
 * Holds no state or behaviour; both Unity callbacks are empty.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
