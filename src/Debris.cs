/*
 * Describes a debris prefab's footprint as two corner offsets from its position and draws that
 * area as a red box in the editor. DesertLand reads pointA and pointB to test the area for
 * overlaps before spawning the prefab.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
    public Vector3 pointA = new Vector3(-1, 0);
    public Vector3 pointB = new Vector3(1, 2);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        // Draws the diagonal plus the four edges of the axis-aligned rectangle spanned by the two
        // corners.
        Gizmos.DrawLine(transform.position + pointA, transform.position + pointB);
        Gizmos.DrawLine(transform.position + pointA, transform.position + new Vector3(pointA.x, pointB.y));
        Gizmos.DrawLine(transform.position + pointA, transform.position + new Vector3(pointB.x, pointA.y));
        Gizmos.DrawLine(transform.position + pointB, transform.position + new Vector3(pointA.x, pointB.y));
        Gizmos.DrawLine(transform.position + pointB, transform.position + new Vector3(pointB.x, pointA.y));
    }
}
