/*
 * Generates random desert terrain as a Bezier curve with a 2D collider in Awake and scatters
 * debris along it once, on the first Update. It also answers position, tangent and rotation
 * queries for a world x. Awake places steps points evenly from the object's position, with random
 * heights and handles, then shifts the object left by half the length. Debris placement and the
 * queries both sample the curve by its 0..1 parameter; SolvePoint maps a world x onto that
 * parameter.
 */
using UnityEngine;

public class DesertLand : MonoBehaviour
{
    public float length;
    public int steps;
    public int resolution;
    public Vector2 randomYRange;
    public Vector2 handleYRange;
    public Vector2 handleXRange;
    public GameObject prefab;
    public GameObject decoratorSpawner;
    Vector3 startPosition;
    BezierCurve bezierCurve;

    public LayerMask debrisCheckedLayers;
    [Range(0, 0.05f)]
    public float debrisDensity;
    [Range(0, 0.99f)]
    public float debrisStart;
    [Range(0, 0.99f)]
    public float debrisEnd;
    bool decorated;

    [Range(0, 1)]
    public float solveHackRatio;

    void Awake()
    {
        startPosition = transform.position;

        // Example: length 100 and steps 10 place points at x offsets 0, 10, …, 90, so the last
        // point sits one step short of the full length.
        float stepLength = length / steps;

        GameObject bezierGameObject = Instantiate(prefab);
        bezierGameObject.transform.SetParent(transform);

        bezierCurve = bezierGameObject.GetComponent<BezierCurve>();

        bezierGameObject.AddComponent<BezierCollider2D>();

        for (int i = 0; i < steps; ++i)
        {
            float randomSignedY = Random.Range(randomYRange.x, randomYRange.y);

            Vector3 point = startPosition + new Vector3(i * stepLength, randomSignedY);

            BezierPoint bezierPoint = bezierCurve.AddPointAt(point);

            // Only handle1 is randomized here.
            bezierPoint.handle1 = new Vector2(Random.Range(handleXRange.x, handleXRange.y), Random.Range(handleYRange.x, handleYRange.y));
        }

        transform.Translate(new Vector3(-length / 2.0f, 0.0f, 0.0f));

    }

    public void Update()
    {
        
        // Debris is placed in a single pass, and decorated is set afterwards so later frames skip
        // it.
        if(!decorated)
        { 
            WeightedRandomSpawner decoratorSpawnerController = decoratorSpawner.GetComponent<WeightedRandomSpawner>();

            // t advances by 0.002 per iteration, plus a random extra of up to debrisDensity after
            // each point that gets considered. A higher debrisDensity therefore spaces debris
            // further apart on average.
            for (float t = debrisStart; t < debrisEnd; t += 0.002f)
            {
                Vector2 point = bezierCurve.GetPointAt(t);
                Quaternion rotationFromTangent = RotationFromTangent(bezierCurve.GetDerivatePointAt(t));

                // Only curve points at or above the object's y get debris; lower points advance by
                // the base step only.
                if (point.y >= transform.position.y)
                {
                    // The prefab is picked uniformly by index, and the ItemWithWeight weights play
                    // no part in this choice.
                    int randomPrefabIndex = Random.Range(0, decoratorSpawnerController.prefabs.Length);                    
                    WeightedRandomSpawner.ItemWithWeight itemWrapper = decoratorSpawnerController.prefabs[randomPrefabIndex];

                    Debris debris = itemWrapper.item.GetComponent<Debris>();
                    Vector2 pointA;
                    Vector2 pointB;
                    if(debris != null)
                    {                       
                        pointA = debris.pointA;
                        pointB = debris.pointB;
                    }
                    else
                    {
                        // Without a Debris component, the same default footprint as Debris uses is
                        // assumed.
                        CydeVik.Log.DebugLog.Log("No Debris script found for debris {}", itemWrapper.item.name);
                        pointA = new Vector2(-1, 0);
                        pointB = new Vector2(1, 2);
                    }

                    Vector2 worldPointA = point + pointA;
                    Vector2 worldPointB = point + pointB;

                    Debug.DrawLine(worldPointA, worldPointB, Color.cyan, 10);

                    // Spawning is skipped when the footprint rectangle overlaps any collider on
                    // debrisCheckedLayers, which keeps debris from stacking on already placed
                    // pieces.
                    Collider2D overlappingCollider = Physics2D.OverlapArea(worldPointA, worldPointB, debrisCheckedLayers);

                    if (overlappingCollider == null)
                    {
                        GameObject instantiatedDebris = Instantiate(itemWrapper.item, point, Quaternion.identity);
                        // The negated z angle of the tangent rotation tilts the piece to follow
                        // the slope.
                        instantiatedDebris.transform.Rotate(new Vector3(0, 0, -rotationFromTangent.eulerAngles.z));
                    }

                    t += Random.Range(0.0f, debrisDensity);
                }


            }
            decorated = true;
		}
    }

    public void Start()
    {

    }

    internal Vector3 GetPositionAt(float x)
    {
        Vector3 closestPoint = Vector3.zero;

        float currentDifference = float.MaxValue;
        float currentPercentage = 0.0f;

        // The search starts with an infinite difference, so the first sampled point always becomes
        // the initial best. z is then zeroed to keep the result in the 2D plane.
        SolvePoint(x, ref closestPoint, ref currentDifference, ref currentPercentage);
        closestPoint.z = 0;
        return closestPoint;
    }

    internal Vector3 GetTangent(float x)
    {
        Vector3 closestPoint = Vector3.zero;

        float currentDifference = float.MaxValue;
        float currentPercentage = 0.0f;

        SolvePoint(x, ref closestPoint, ref currentDifference, ref currentPercentage);

        // This uses the curve parameter the search found, which stays 0 if the search loop never
        // ran.
        return bezierCurve.GetDerivatePointAt(currentPercentage);
    }

    private void SolvePoint(float targetX, ref Vector3 point, ref float currentDifference, ref float currentPercentage)
    {
        // Estimates the starting parameter by assuming x spreads linearly across the length around
        // the centre, then adds solveHackRatio. Example: length 100, targetX 0 and ratio 0 give
        // 0.5. The search only moves forward in t, so a start past the true point will not find
        // it.
        float searchFromPercentage = ((targetX + length / 2.0f) / length) + solveHackRatio;

        // Walks t up by 0.001 until 0.99 and stops as soon as the x difference grows, so it takes
        // the first local minimum. A start of 0.99 or more skips the loop, leaving point at zero.
        for (float i = searchFromPercentage; i < 0.99f; i += 0.001f)
        {
            // The clamp only changes a negative start, lifting it to 0.
            i = Mathf.Clamp(i, 0.0f, 0.99f);

            Vector3 newPoint = bezierCurve.GetPointAt(i);

            float difference = Mathf.Abs(newPoint.x - targetX);

            if (difference < currentDifference)
            {
                point = newPoint;
                currentDifference = difference;
                currentPercentage = i;
            }

            if (difference > currentDifference)
            {
                break;
            }            

            Debug.DrawRay(point, Vector2.up, Color.green, 10);
        }
        Debug.DrawRay(point, Vector2.up, Color.red, 10);
    }

    public Quaternion GetRotationAt(Vector3 originalPlayerPosition)
    {
        Vector3 tangentAtPoint = GetTangent(originalPlayerPosition.x);
        return RotationFromTangent(tangentAtPoint);

    }

    /// <summary>
    /// Builds the rotation that turns the forward (z) axis onto the normalized tangent.
    /// </summary>
    private static Quaternion RotationFromTangent(Vector3 tangent)
    {
        tangent.Normalize();
        Quaternion newQ = new Quaternion();
        
        newQ.SetFromToRotation(Vector3.forward, tangent);
        return newQ;
    }



    public void OnDrawGizmos()
    {
        // Both lines run from half a length left and randomYRange.x lower, to half a length right
        // and randomYRange.y higher.
        Vector3 topLeft = transform.position - new Vector3(length / 2, randomYRange.x);
        Vector3 topRight = transform.position + new Vector3(length / 2, randomYRange.y);

        Vector3 bottomLeft = transform.position - new Vector3(length / 2, randomYRange.x);
        Vector3 bottomRight = transform.position + new Vector3(length / 2, randomYRange.y);

        Gizmos.DrawLine(topLeft, topRight);
        Gizmos.DrawLine(bottomLeft, bottomRight);
    }
}
