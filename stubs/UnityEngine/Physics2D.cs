// Stand-in for the Unity engine: 2D colliders and Physics2D.Raycast as a point test (the topmost enabled collider: smallest world z, then the newest).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>
        /// Tests against the axis-aligned bounds, so a rotated box covers its whole bounding
        /// rectangle, whereas Unity tests the collider's own shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D { collider = Topmost(origin, layerMask) };
        }

        internal static Collider2D Topmost(Vector2 point, int layerMask)
        {
            Collider2D best = null;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.OverlapPoint(point)) continue;
                if (best == null || c.transform.position.z < best.transform.position.z
                    || (c.transform.position.z == best.transform.position.z && c.GetInstanceID() > best.GetInstanceID())) best = c;
            }
            return best;
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only these layer names are known here, whereas in Unity the names come from the
        /// project's tag and layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "LevelBoard" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
