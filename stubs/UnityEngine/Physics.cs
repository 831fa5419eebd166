// Stand-in for Unity's 2D physics: box colliders, contacts and the point raycast. Not the real
// engine: colliders are axis-aligned boxes; nothing moves by physics.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 HalfSize => Vector2.zero;
        public Vector2 center => (Vector2)transform.position + offset;
        public bool OverlapPoint(Vector2 p)
        {
            Vector2 c = center, h = HalfSize;
            return p.x >= c.x - h.x && p.x <= c.x + h.x && p.y >= c.y - h.y && p.y <= c.y + h.y;
        }
        internal bool Overlaps(Collider2D o)
        {
            Vector2 d = center - o.center, h = HalfSize + o.HalfSize;
            return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
        }
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Rotation is ignored, so the box stays axis-aligned here, unlike Unity, whose box turns
        /// with its transform.
        /// </summary>
        internal override Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2f; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The zero-length ray the game casts: the live collider holding the point, the front
        /// one (lowest z, then the newest) when several do.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only colliders holding the origin count, unlike Unity,
            // which casts the ray along the direction over unlimited distance.
            Collider2D hit = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.Live && c.OverlapPoint(origin))
                .OrderBy(c => c.transform.position.z).ThenByDescending(c => c.id).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }
    }
}
