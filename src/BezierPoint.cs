using UnityEngine;

// An anchor of a BezierCurve. The curve leaves the anchor along handle1 and arrives along the
// mirrored handle, -handle1.
public class BezierPoint : MonoBehaviour {

	public Vector3 handle1;

	public Vector3 localPosition {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	internal Vector3 GlobalHandle1 {
		get { return transform.position + handle1; }
	}

	internal Vector3 GlobalHandle2 {
		get { return transform.position - handle1; }
	}
}
