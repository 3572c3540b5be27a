/*
 * Draws a flickering lightning line with the attached LineRenderer, from start to end offset by
 * the object's position. Each frame while ON, it spaces `angles` points evenly along that segment.
 * Once timer reaches frequence, it moves every point except the first by a random x and y offset
 * in [minRange, maxRange]. The renderer's enabled flag is then toggled every frame.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Lightning : MonoBehaviour {

	public int angles;				//The amount of lightning angles
	public float minRange = -1;
	public float maxRange = 1;				//The variation of randomized position
	public float frequence;
	public Vector3 start;
	public Vector3 end;
	private LineRenderer  lr;
	private Vector3[] neutralPositions;
	private float timer;
	public LightningState state;
	public string sortingLayerName;



	public enum LightningState { ON, OFF}

	void Start () {
		neutralPositions = new Vector3[angles];
		lr = GetComponent<LineRenderer> ();
		lr.sortingLayerName = sortingLayerName;
	}


	void Update () {
		if(state == LightningState.OFF){
			lr.enabled = false;
			return;
		}
		timer += Time.deltaTime;
		// Rebuilds the buffer and vertex count when angles is changed at runtime.
		if (angles != neutralPositions.Length) {
			neutralPositions = new Vector3[angles];
			lr.SetVertexCount (angles);
		}

		Vector3 diff = end - start;
		Debug.DrawRay (start, diff, Color.red, 10);
		// The step is length divided by angles, so the last point stops one step short of end;
		// e.g. length 10 with 5 angles gives offsets 0, 2, 4, 6, 8.
		float angleDiff = diff.magnitude / (angles);
		for (int i = 0; i < angles; i++) {
			neutralPositions [i] = transform.position + start + diff.normalized * (i * angleDiff);
			if (state == LightningState.OFF) {
				lr.SetPositions (neutralPositions);
			}
		}

		if (timer >= frequence) {
			for (int i = 0; i < angles; i++) {
				
				Vector3 pos = neutralPositions [i];
				// The first point is left unjittered, keeping the bolt anchored at start.
				if (i > 0) {
					pos = new Vector3 (pos.x + Random.Range(minRange,maxRange), pos.y+Random.Range(minRange,maxRange), pos.z);
				}
				lr.SetPosition (i, pos);
			}

			timer = 0;

		}
		else {
		}
        lr.enabled = !lr.enabled;
    }
}
