/*
 * Builds a chain rope between pointA and pointB once, on the first physics step after the attached
 * TurnTowardsPlayer reports turned. Create removes 3D colliders from both anchors and adds a
 * DistanceJoint2D wherever a connection is requested. It then checks that the anchors are far
 * enough apart and passes everything to Rope2D.CreateRope under a new "Chains Holder" object.
 */
using UnityEngine;

public class CutTheRopeBlocker : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public GameObject chainObject;

    public bool connectToA = false;
    public bool connectToB = false;

    public bool lockFirstChain = false;
    public bool lockLastChain = false;
    public bool hideEndChains = false;
    public bool useLineRenderer = false;

    public Material ropeMat;
    public float ropeWidth = 0;

    private GameObject chainsHolder;

    TurnTowardsPlayer turnTowardsPlayer;
    /// <summary>
    /// This is set even when Create returns early because the rope would be too short, so creation
    /// is attempted at most once.
    /// </summary>
    bool ropeCreated = false;
    // Use this for initialization
    void Start()
    {
        turnTowardsPlayer = transform.GetComponent<TurnTowardsPlayer>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {       
        // A TurnTowardsPlayer component on the same object is required; Start looks it up there.
        if (turnTowardsPlayer.turned && !ropeCreated)
        {
            Create();
            ropeCreated = true;
        }
    }


    void Create()
    {
        // A width of zero or less falls back to the chain link renderer's world width on x.
        if (ropeWidth <= 0.0f)
        {
            ropeWidth = chainObject.GetComponent<Renderer>().bounds.size.x;
        }

        //Prevent static erroneous colliders
        Collider cA = pointA.GetComponent<Collider>();
        if (cA) DestroyImmediate(cA);

        if (connectToA)
        {
            DistanceJoint2D dj = pointA.GetComponent<DistanceJoint2D>();
            // A joint is added when none exists or the existing one is already connected to a
            // body. An existing unconnected joint is left as it is.
            if ((dj == null || dj && dj.connectedBody))
            {
                pointA.gameObject.AddComponent<DistanceJoint2D>();
            }
        }

        //Prevent static erroneous colliders
        Collider cB = pointB.GetComponent<Collider>();
        if (cB) DestroyImmediate(cB);

        if (connectToB)
        {
            DistanceJoint2D dj = pointB.GetComponent<DistanceJoint2D>();
            if ((dj == null || dj && dj.connectedBody))
            {
                pointB.gameObject.AddComponent<DistanceJoint2D>();
            }
        }

        //Check anchors are not too close
        int numSteps = (int)(Vector3.Distance(pointA.position, pointB.position) / (chainObject.GetComponent<Renderer>().bounds.extents.x * 1.9f));
        if (numSteps < 2)
        {
            CydeVik.Log.DebugLog.Log("Rope would be too short to be added.");
            return;
        }

        chainsHolder = new GameObject("Chains Holder");

        Rope2D ropeCreator = new Rope2D();
        ropeCreator.CreateRope(
            chainsHolder,
            chainObject,
            pointA,
            pointB,
            lockFirstChain,
            lockLastChain,
            connectToA,
            connectToB,
            hideEndChains,
            useLineRenderer,
            ropeMat,
            ropeWidth
            );
    }

}
