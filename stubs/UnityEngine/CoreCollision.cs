// Stand-in for the game engine's scripting API (UnityEngine): Collision2D and ContactPoint2D, made when the host reports a collision.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    // What one object learns about the other when they collide.
    public class Collision2D
    {
        internal Collision2D(GameObject self, GameObject other, Vector2 relativeVelocity, Vector2 point)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
            rigidbody = other.GetComponentInParent<Rigidbody2D>();
            this.relativeVelocity = relativeVelocity;
            Vector2 normal = self.transform.position - other.transform.position;
            contacts = new[] { new ContactPoint2D { point = point, normal = normal.normalized } };
        }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider2D collider { get; private set; }
        public Rigidbody2D rigidbody { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
    }
}
