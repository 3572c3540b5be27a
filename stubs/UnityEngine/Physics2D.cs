// Stand-in for the game engine's scripting API (UnityEngine): 2D physics bodies, colliders, joints and queries; nothing is simulated.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    // Holds the body's values. Forces are not integrated over time: each one changes the velocity
    // at once, as one fixed step would (an impulse fully), unless the body is kinematic.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector2 centerOfMass;

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (!isKinematic) velocity += force / mass * Step(mode);
        }
        /// <summary>
        /// The point is ignored, so a force applied away from the centre of mass adds no torque in
        /// this stub, while in Unity it also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 point, ForceMode2D mode) { AddForce(force, mode); }
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        // The body's inertia is taken as its mass.
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (!isKinematic && !freezeRotation) angularVelocity += torque / mass * Step(mode) * Mathf.Rad2Deg;
        }

        static float Step(ForceMode2D mode) { return mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        // World-space box around the shape, from the transform's position and scale.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = Size();
                // Rotation is ignored, unlike Unity, whose bounds widen as the shape turns. For
                // polygon and edge colliders only the spread of the points sets the size, so
                // points lying off centre still give a box centred on the offset, whereas Unity's
                // box follows the points.
                Vector3 c = transform.position + Vector3.Scale(offset, s);
                return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
        protected virtual Vector2 Size() { return Vector2.zero; }

        protected static Vector2 Extent(Vector2[] points)
        {
            if (points == null || points.Length == 0) return Vector2.zero;
            float x0 = points[0].x, x1 = x0, y0 = points[0].y, y1 = y0;
            foreach (Vector2 p in points)
            {
                x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x); y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y);
            }
            return new Vector2(x1 - x0, y1 - y0);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        protected override Vector2 Size() { return size; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 Size() { return new Vector2(radius * 2f, radius * 2f); }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        protected override Vector2 Size() { return Extent(points); }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        protected override Vector2 Size() { return Extent(points); }
    }

    // A 3D collider; the game only removes stray ones.
    public class Collider : Component { }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        /// <summary>
        /// No joint ever breaks in this stub, whatever this is set to. Unity breaks a joint once
        /// its reaction force passes this value.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public enum JointLimitState2D { Inactive, LowerLimit, UpperLimit, EqualLimits }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
        // No angle limits are set, so none is ever reached.
        public JointLimitState2D limitState { get { return JointLimitState2D.Inactive; } }
        // The body's turn against the connected body (or the world), in degrees.
        public float jointAngle
        {
            get
            {
                float other = connectedBody != null ? connectedBody.transform.eulerAngles.z : 0f;
                return Mathf.Repeat(transform.eulerAngles.z - other + 180f, 360f) - 180f;
            }
        }
    }

    public class WheelJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class SliderJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    // The world's queries: with no simulated shapes, they find nothing.
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return default(RaycastHit2D); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return default(RaycastHit2D); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return default(RaycastHit2D); }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) { return null; }
        public static bool IsTouchingLayers(Collider2D collider, int layerMask) { return false; }
        public static void IgnoreCollision(Collider2D a, Collider2D b) { }
    }
}
