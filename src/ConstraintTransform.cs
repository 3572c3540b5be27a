/*
 * Clamps the object's world position and Euler rotation into configured min/max ranges, axis by
 * axis, every frame. Each Update reads the current transform, clamps only the axes whose restrict
 * flag is set, and writes the result back; unflagged axes pass through unchanged. Rotation bounds
 * are compared against signed angles from -180 to 180 produced by GetAngle.
 */
using UnityEngine;

public class ConstraintTransform : MonoBehaviour
{

    public bool restrictPositionX = false;
    public bool restrictPositionY = false;
    public bool restrictPositionZ = false;

    public bool restrictRotationX = false;
    public bool restrictRotationY = false;
    public bool restrictRotationZ = false;

    /// <summary>
    /// Position bounds are world units and rotation bounds are signed degrees. If min exceeds max,
    /// X ends at max while Y and Z end at min, because the two clamps run in opposite order.
    /// </summary>
    public Vector3 maxPosition = new Vector3();
    public Vector3 minPosition = new Vector3();
    public Vector3 maxRotation = new Vector3();
    public Vector3 minRotation = new Vector3();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        Vector3 positionVector = transform.position;

        if (restrictPositionX)
        {
            float posX = Mathf.Max(transform.position.x, minPosition.x);
            posX = Mathf.Min(posX, maxPosition.x);
            positionVector.x = posX;
        }

        if (restrictPositionY)
        {
            float posY = Mathf.Min(transform.position.y, maxPosition.y);
            posY = Mathf.Max(posY, minPosition.y);
            positionVector.y = posY;
        }

        if (restrictPositionZ)
        {
            float posZ = Mathf.Min(transform.position.z, maxPosition.z);
            posZ = Mathf.Max(posZ, minPosition.z);
            positionVector.z = posZ;
        }

        transform.position = positionVector;

        // Axes are clamped in the order Z, X, Y, each rebuilding the quaternion from freshly read
        // Euler angles. Example: an eulerAngles.z of 350 becomes -10, and with minRotation.z at -5
        // it is set to -5.
        if (restrictRotationZ)
        {            
            float angle = GetAngle(transform.rotation.eulerAngles.z);
            float rotation = Mathf.Min(angle, maxRotation.z);
            rotation = Mathf.Max(rotation, minRotation.z);
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, rotation);

        }

        if (restrictRotationX)
        {            
            float angle = GetAngle(transform.rotation.eulerAngles.x);
            float rotation = Mathf.Min(angle, maxRotation.x);
            rotation = Mathf.Max(rotation, minRotation.x);
            transform.rotation = Quaternion.Euler(rotation, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

        }

        if (restrictRotationY)
        {
            float angle = GetAngle(transform.rotation.eulerAngles.y);
            float rotation = Mathf.Min(angle, maxRotation.y);
            rotation = Mathf.Max(rotation, minRotation.y);
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, rotation, transform.rotation.eulerAngles.z);

        }

    }

    /// <summary>
    /// Maps Unity's 0..360 Euler output to the signed range: 270 becomes -90, while 180 stays 180.
    /// </summary>
    private float GetAngle(float angle){
        return angle > 180 ? angle - 360 : angle;
    }

}
