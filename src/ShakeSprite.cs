/*
 * Jitters the object every frame to a random local x and y within shakeAmount of its Start
 * position, keeping z.
 */
using UnityEngine;

public class ShakeSprite : MonoBehaviour {

	private Vector3 originalPos;
	public float shakeAmount = 1;

	void Start () {
		originalPos = transform.localPosition;
	}
	
	void Update () {
		transform.localPosition = new Vector3{
			x = UnityEngine.Random.Range(originalPos.x - shakeAmount, originalPos.x + shakeAmount),
			y = UnityEngine.Random.Range(originalPos.y - shakeAmount, originalPos.y + shakeAmount),
			z = originalPos.z
		};
	}
}
