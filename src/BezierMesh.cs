/*
 * Builds a ground mesh as a strip of quads that follows the curve, with a lower edge offset by
 * depth in y. For each pair of neighbouring anchors, it adds a top and a bottom vertex at each
 * sample, plus triangles and UVs, to shared lists. Start looks up the components and calls Init,
 * which gives the new mesh to the MeshFilter.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BezierMesh : MonoBehaviour
{
	BezierCurve curve;

	/// <summary>
	/// This is the vertical offset of the strip's lower edge; a negative value places it below the
	/// curve.
	/// </summary>
	public float depth = -5;

	Mesh mesh;
	MeshFilter meshFilter;

	void Start ()
	{
		curve = GetComponent<BezierCurve>();	
		meshFilter = GetComponent<MeshFilter>();
		Init();
	}

	public void Update ()
	{
		if(curve.dirty )
		{
		}
	}

	void Init()
	{
		Debug.Log("generating new mesh");
		mesh = GenerateMesh();

		if(meshFilter == null)
		{
			meshFilter = GetComponent<MeshFilter>();				
		}

		meshFilter.mesh = mesh;
	}

	public Mesh GenerateMesh()
	{
		if(curve == null)
		{
			curve = GetComponent<BezierCurve>();	
		}

		Mesh mesh = new Mesh();
		BezierPoint[] anchorPoints = curve.GetAnchorPoints();
		List<Vector3> verts = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> triangles = new List<int>();

		int counter = 0;

		for(int i = 0 ; i < anchorPoints.Length - 1; i++)
		{
			// The lists and the counter are passed by ref, so every segment appends to the same
			// mesh data.
			GenerateMeshBetweenPoints(anchorPoints[i], anchorPoints[i + 1], ref verts, ref uvs, ref triangles, ref counter);
		}

		mesh.SetVertices(verts);
		mesh.SetTriangles(triangles, 0);
		mesh.SetUVs(0, uvs);
		mesh.name = "Ground";

		return mesh;
	}
	
	public List<Vector3> GenerateMeshBetweenPoints(BezierPoint firstPoint, BezierPoint secondPoint, ref List<Vector3> verts, ref List<Vector2> uvs, ref List<int> triangles, ref int counter)
	{
		verts.Add(firstPoint.localPosition);
		verts.Add(firstPoint.localPosition + new Vector3(0,depth,0));

		uvs.AddRange(new List<Vector2> {
			new Vector2(0, 0),
			new Vector2(0, 1)
		});
		
		// Each step joins the new vertex pair to the previous pair with two triangles. For
		// example, with counter 0 the triangles are 0,2,1 and 1,2,3.
		for (int i = 1; i <= curve.resolution; i++)
		{	
			Vector3 p = BezierCurve.GetPoint(firstPoint, secondPoint, ((1f/curve.resolution) * i) );
			Vector3 lp = transform.InverseTransformPoint(p);
			verts.Add(lp);
			verts.Add(lp + new Vector3(0,depth,0));
			triangles.AddRange(new int[6] {
				counter, counter+2, counter+1,
				counter+1, counter+2, counter+3
			});
			// U goes from 0 to 1 across each segment, so the texture repeats for each anchor pair.
			// V is 0 on the curve and 1 at depth.
			uvs.AddRange(new List<Vector2> {
				new Vector2((1f/curve.resolution) * i, 0),
				new Vector2((1f/curve.resolution) * i,1)
			});
			counter = counter + 2;
		}
		// The next segment starts with its own first vertex pair.
		counter = counter + 2;
		
		return verts;
	}
}
