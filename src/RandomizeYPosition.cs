/*
 * On Awake, picks one entry of yPositions with equal odds and either moves the object to that
 * height or offsets its current height by it.
 */
using UnityEngine;

public class RandomizeYPosition : MonoBehaviour {

	public bool relativeToOriginalYPosition;
	public float[] yPositions;

	// Use this for initialization
	void Awake () 
	{
		int rand = Random.Range(0,99999);
		// With three entries each band is 33333 wide, and the first band that contains rand
		// selects its entry.
		int ybase = 99999 / yPositions.Length;

		float newYPosition = transform.position.y;
		for(int i=1;i<=yPositions.Length;i++)
		{
			if(rand < ybase * i)
			{
				newYPosition = yPositions[i-1];
				break;
			}
		}

		if(!relativeToOriginalYPosition)
		{
			transform.position = new Vector3(transform.position.x, newYPosition, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y + newYPosition, transform.position.z);
		}
	}
}
