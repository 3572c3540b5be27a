using UnityEngine;

// A chain of cubic curves through the anchors held by its children, in their order.
public class BezierCurve : MonoBehaviour {

	public int resolution = 10;
	public bool dirty;

	private BezierPoint[] anchors;

	public BezierPoint AddPointAt(Vector3 position) {
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.SetParent(transform);
		anchor.transform.position = position;
		anchors = null;
		dirty = true;
		return anchor.AddComponent<BezierPoint>();
	}

	public BezierPoint[] GetAnchorPoints() {
		if (anchors == null) {
			anchors = GetComponentsInChildren<BezierPoint>();
		}
		return anchors;
	}

	// The point at t of the whole curve, each segment between two anchors taking an equal share.
	public Vector3 GetPointAt(float t) {
		int index;
		float local = Locate(t, out index);
		BezierPoint[] points = GetAnchorPoints();
		return points.Length == 1 ? points[0].transform.position : GetPoint(points[index], points[index + 1], local);
	}

	public Vector3 GetDerivatePointAt(float t) {
		int index;
		float local = Locate(t, out index);
		BezierPoint[] points = GetAnchorPoints();
		if (points.Length == 1) {
			return Vector3.right;
		}
		Vector3 p0 = points[index].transform.position, p1 = points[index].GlobalHandle1;
		Vector3 p2 = points[index + 1].GlobalHandle2, p3 = points[index + 1].transform.position;
		float u = 1f - local;
		return 3f * u * u * (p1 - p0) + 6f * u * local * (p2 - p1) + 3f * local * local * (p3 - p2);
	}

	// The cubic from p1 to p2 through p1's handle and p2's mirrored handle.
	public static Vector3 GetPoint(BezierPoint p1, BezierPoint p2, float t) {
		Vector3 p0 = p1.transform.position, c1 = p1.GlobalHandle1, c2 = p2.GlobalHandle2, p3 = p2.transform.position;
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * c1 + 3f * u * t * t * c2 + t * t * t * p3;
	}

	private float Locate(float t, out int index) {
		int segments = Mathf.Max(GetAnchorPoints().Length - 1, 1);
		float scaled = Mathf.Clamp01(t) * segments;
		index = Mathf.Min((int)scaled, segments - 1);
		return scaled - index;
	}
}
