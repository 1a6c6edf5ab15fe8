// Stand-in for UnityEngine.Physics2D, Collider2D, BoxCollider2D, RaycastHit2D and Ray (Unity engine, absent here):
// RaycastAll returns every enabled Collider2D of an active object whose world box contains the ray's origin (the
// game casts along the camera's view, so in 2D only the point counts). A BoxCollider2D is 1 x 1 by default, times
// the lossy scale, plus its offset.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 point)
        {
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1, 1);
        [SerializeField] private Vector2 m_Offset = Vector2.zero;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        internal override bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position;
            float cx = centre.x + m_Offset.x * scale.x, cy = centre.y + m_Offset.y * scale.y;
            float hw = System.Math.Abs(m_Size.x * scale.x) / 2f, hh = System.Math.Abs(m_Size.y * scale.y) / 2f;
            return point.x >= cx - hw && point.x <= cx + hw && point.y >= cy - hh && point.y <= cy + hh;
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D m_Collider;

        internal RaycastHit2D(Collider2D collider)
        {
            m_Collider = collider;
        }

        public Collider2D collider { get { return m_Collider; } }

        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider.enabled && collider.Contains(origin)) hits.Add(new RaycastHit2D(collider));
            }
            return hits.ToArray();
        }
    }
}
