/*
 * Builds a chain of hinged rope segments between this object and connectedBodyB once in Awake. The
 * count comes from distance over scaled segment length; each segment hangs from the one before,
 * the first from connectedBodyA, and the last also hinges to B at connectedAnchor. SetAnchor only
 * changes the built rope if called before Awake; the gizmo shows the current span.
 */
using UnityEngine;

public class SimpleRope : MonoBehaviour {
	
	// Objects
	public GameObject connectedBodyA;
	public GameObject connectedBodyB;
	public GameObject ropePrefab;
	
	public Vector3 connectedAnchor;
	
	void Awake()
	{
		// Variables
		Transform ropeParent = transform;
		GameObject lastBodyPart = null;
		
		// Get length of rope prefab		
		float prefabHeight = ropePrefab.GetComponent<BoxCollider2D>().size.y;
		float halfPrefabHeight = prefabHeight / 2.0f;
		
		// Get length to bridge
		float bridgeDist = Vector3.Distance( connectedBodyB.transform.position + connectedAnchor, transform.position );
		
		// Get the direction of the line
		Vector3 lineDirection = connectedBodyB.transform.position + connectedAnchor - transform.position;
		lineDirection.Normalize();
		
		// Number of parts to create
		int totalPartsCount = Mathf.RoundToInt( bridgeDist / ( prefabHeight * ropePrefab.transform.localScale.y ) );
		
		// Create the rope parts		
		for( int i = 0; i < totalPartsCount; i++ )
		{
			// Create element
			GameObject clone = Object.Instantiate<GameObject>( ropePrefab );
			clone.transform.parent = ropeParent;
			
			// Get hinge component
			HingeJoint2D hinge = clone.GetComponent<HingeJoint2D>();
			Vector3 incr = lineDirection * ( prefabHeight * ropePrefab.transform.localScale.y );
			
			// First part
			if( lastBodyPart == null )
			{
				hinge.connectedBody = connectedBodyA.GetComponent<Rigidbody2D>();
				// The first segment's top is pinned to A at the rope object's local position.
				hinge.connectedAnchor = ropeParent.localPosition;
				hinge.anchor = new Vector2( 0, halfPrefabHeight );
				
				// Set position
				clone.transform.position = ropeParent.position + incr;
			}
			// Other part
			else
			{
				hinge.connectedBody = lastBodyPart.GetComponent<Rigidbody2D>();
				// Each segment's top joins the previous segment's bottom, keeping the chain
				// continuous.
				hinge.connectedAnchor = new Vector3( 0, -halfPrefabHeight );
				hinge.anchor = new Vector2( 0, halfPrefabHeight ); 
				
				// Set position
				clone.transform.position = ropeParent.position + ( incr * ( i + 1 ) );
				
				// Is last part?
				if( i == totalPartsCount - 1 )
				{
					HingeJoint2D lastHinge = clone.AddComponent<HingeJoint2D>();
					lastHinge.connectedBody = connectedBodyB.GetComponent<Rigidbody2D>();
					lastHinge.autoConfigureConnectedAnchor = false;
					lastHinge.anchor = new Vector2( 0, -halfPrefabHeight );
					// Dividing by B's x scale turns the world offset into B's local units,
					// ignoring rotation.
					lastHinge.connectedAnchor = connectedAnchor / connectedBodyB.transform.localScale.x;
				}
			}
			
			lastBodyPart = clone;
		}
	}


	public void SetAnchor(Vector3 pos)
	{
		// Stored relative to B, so the anchor moves with B.
		connectedAnchor = pos - connectedBodyB.transform.position;
	}

	public void OnDrawGizmos() 
	{
		Gizmos.DrawLine(transform.position, connectedBodyB.transform.position + connectedAnchor);
	}
}
