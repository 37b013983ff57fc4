// Stand-in for Unity's 2D physics queries: Collider2D rectangles hit-tested under a point.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public virtual Vector2 Extent => Vector2.zero;

        /// <summary>Whether a world point lies inside the collider's rectangle.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            Vector2 half = Extent * 0.5f;
            return System.Math.Abs(local.x - offset.x) <= half.x && System.Math.Abs(local.y - offset.y) <= half.y;
        }

        /// <summary>The rectangle's centre in world space.</summary>
        public Vector3 center => transform.TransformPoint(offset);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Vector2 Extent => size;
    }

    public struct Ray2D
    {
        public Vector2 origin;
        public Vector2 direction;
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Colliders under the origin, top-most (drawn last) first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and no distance is used, so only colliders containing the
            // origin are hit, whereas Unity's raycast hits colliders along the ray, ordered by
            // distance.
            var hits = new List<RaycastHit2D>();
            foreach (GameObject go in Player.AllObjects(true).Reverse())
            {
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled && c.OverlapPoint(origin))
                    {
                        hits.Add(new RaycastHit2D { collider = c, point = origin });
                    }
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction).FirstOrDefault();
    }
}
