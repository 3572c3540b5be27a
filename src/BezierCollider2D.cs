/*
 * Builds the outline of the PolygonCollider2D from the curve. It starts at y -10 under the first
 * anchor, samples points along each pair of neighbouring anchors, then steps back along the
 * anchors at y -10, which closes the shape under the curve. Start looks up the components and
 * assigns the outline once.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(PolygonCollider2D))]
public class BezierCollider2D : MonoBehaviour
{
	private BezierCurve curve;
	private EdgeCollider2D edgeCollider;
	private PolygonCollider2D polygonCollider;

	public void Start ()
	{
		curve = GetComponent<BezierCurve>();	
		edgeCollider = GetComponent<EdgeCollider2D>();
		CalculateCollider();
	}
	
	private void CalculateCollider()
	{
		if(curve == null)
		{
			curve = GetComponent<BezierCurve>();	
		}
		
		polygonCollider = GetComponent<PolygonCollider2D>();
		polygonCollider.points = calculate2DPoints();
	}
	
	public Vector2[] calculate2DPoints()
	{
		BezierPoint[] anchorPoints = curve.GetAnchorPoints();
		List<Vector2> points = new List<Vector2>();
		
		points.Add(new Vector3(anchorPoints[0].localPosition.x, -10));
		
		for(int i = 0 ; i < anchorPoints.Length - 1; i++)
		{
			points.AddRange(calculate2DPoints(anchorPoints[i], anchorPoints[i + 1]));	
		}
		
		// This loop runs back from the last anchor to index 1, because the first anchor's lower
		// point was added before the curve.
		for(int i = anchorPoints.Length-1; i > 0 ; i--)
		{
			points.Add(new Vector3(anchorPoints[i].localPosition.x, -10));
		}
		
		return points.ToArray();
	}
	
	public List<Vector2> calculate2DPoints(BezierPoint firstPoint, BezierPoint secondPoint)
	{
		List<Vector2> points = new List<Vector2>();
		
		points.Add(firstPoint.localPosition);
		for (int i = 1; i < curve.resolution; i++)
		{	
			// With a resolution of 4, this samples t = 0.25, 0.5 and 0.75, between the two end
			// points that are added directly.
			Vector3 p = BezierCurve.GetPoint(firstPoint, secondPoint, ((1f/curve.resolution) * i) );
			Vector3 lp = transform.InverseTransformPoint(p);
			points.Add(lp);
		}

		points.Add(secondPoint.localPosition);
		
		return points;
	}
}
