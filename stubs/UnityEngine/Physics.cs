// Stand-in for the Unity engine: colliders and point tests. Collisions are not simulated: the
// host sends OnCollisionEnter2D and OnCollisionExit2D itself.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool Holds(Vector2 point)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool Holds(Vector2 point)
        {
            Vector3 p = transform.position;
            return Mathf.Abs(point.x - p.x) <= size.x / 2 && Mathf.Abs(point.y - p.y) <= size.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Holds(Vector2 point)
        {
            Vector3 p = transform.position;
            float dx = point.x - p.x, dy = point.y - p.y;
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    /// <summary>
    /// Names the other side of a contact.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject { get; }

        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Unlike Unity, the point tests here ignore a collider's offset and the object's rotation
        /// and scale.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                    if (c.enabled && c.Holds(point))
                        return c;
            }
            return null;
        }
    }
}
