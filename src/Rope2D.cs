/*
 * Each CreateRope call instantiates chainObject along the straight line from A to B, parents the
 * copies under holder and hinges each to the previous one; the flags then make the end links
 * kinematic, join them to free distance joints on A or B, hide them, or add a LineRenderer that
 * RopeLine redraws through the links every LateUpdate.
 */
using UnityEngine;

// Lays a rope of chain links from A to B, each link hinged to the one before.
public class Rope2D {

	public void CreateRope(GameObject holder, GameObject chainObject, Transform pointA, Transform pointB,
			bool lockFirstChain, bool lockLastChain, bool connectToA, bool connectToB,
			bool hideEndChains, bool useLineRenderer, Material ropeMat, float ropeWidth) {
		Vector3 from = pointA.position;
		Vector3 to = pointB.position;
		// A link spans 1.9 times the renderer's half-width, just under its full width; e.g.
		// extents.x 0.5 gives 0.95, and A and B 10 apart give (int)(10 / 0.95) = 10 links, never
		// fewer than two.
		float linkLength = chainObject.GetComponent<Renderer>().bounds.extents.x * 1.9f;
		int count = Mathf.Max(2, (int)(Vector3.Distance(from, to) / linkLength));
		float angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;

		Transform[] links = new Transform[count];
		Rigidbody2D previous = null;
		for (int i = 0; i < count; i++) {
			// Link i is centred at fraction (i + 0.5) / count, so with 4 links the centres fall at
			// 0.125, 0.375, 0.625 and 0.875 of the way, each rotated to the line's angle.
			GameObject link = Object.Instantiate(chainObject, Vector3.Lerp(from, to, (i + 0.5f) / count), Quaternion.Euler(0, 0, angle));
			link.name = "Chain " + i;
			link.transform.SetParent(holder.transform);
			links[i] = link.transform;
			Rigidbody2D body = link.GetComponent<Rigidbody2D>();
			if (body == null) {
				body = link.AddComponent<Rigidbody2D>();
			}
			if (previous != null) {
				link.AddComponent<HingeJoint2D>().connectedBody = previous;
			}
			previous = body;
		}

		Rigidbody2D first = links[0].GetComponent<Rigidbody2D>();
		Rigidbody2D last = previous;
		if (lockFirstChain) {
			first.isKinematic = true;
		}
		if (lockLastChain) {
			last.isKinematic = true;
		}
		if (connectToA) {
			Connect(pointA, first);
		}
		if (connectToB) {
			Connect(pointB, last);
		}
		if (hideEndChains) {
			links[0].GetComponent<Renderer>().enabled = false;
			links[count - 1].GetComponent<Renderer>().enabled = false;
		}
		if (useLineRenderer) {
			LineRenderer line = holder.AddComponent<LineRenderer>();
			line.material = ropeMat;
			line.SetWidth(ropeWidth, ropeWidth);
			holder.AddComponent<RopeLine>().links = links;
		}
	}

	// Joins the end to a free distance joint of its point.
	private static void Connect(Transform point, Rigidbody2D end) {
		// Only the first distance joint with no connected body is taken; if every joint on the
		// point is already connected, the end stays unjoined.
		foreach (DistanceJoint2D joint in point.GetComponents<DistanceJoint2D>()) {
			if (joint.connectedBody == null) {
				joint.connectedBody = end;
				return;
			}
		}
	}

	// Keeps the line on the links as they move.
	private class RopeLine : MonoBehaviour {
		public Transform[] links;

		void LateUpdate () {
			LineRenderer line = GetComponent<LineRenderer>();
			line.SetVertexCount(links.Length);
			for (int i = 0; i < links.Length; i++) {
				line.SetPosition(i, links[i].position);
			}
		}
	}
}
