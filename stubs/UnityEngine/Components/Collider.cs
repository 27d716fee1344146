// Stand-in for Unity's Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider:
// shapes in the local space of their transform; world bounds and the shapes Physics casts against.
using System;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        /// <summary>World-space axis-aligned box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                WorldBox(out min, out max);
                Bounds b = new Bounds(min, Vector3.zero);
                b.Encapsulate(max);
                return b;
            }
        }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        /// <summary>
        /// Casts a sphere of the given radius (0: a ray) from origin along the unit direction dir.
        /// False when it misses or starts overlapping the shape. The distance is how far the
        /// sphere's centre travels; point is the contact on the shape's surface.
        /// </summary>
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = normal = Vector3.zero;
            return false;
        }

        /// <summary>Box given in local space (centre, size) cast in world space as an oriented box.</summary>
        internal bool CastLocalBox(Vector3 localCenter, Vector3 localSize, Vector3 origin, Vector3 dir, float radius,
            out float distance, out Vector3 point, out Vector3 normal)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 c = m.MultiplyPoint3x4(localCenter);
            Vector3[] axes = new Vector3[3];
            float[] half = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 col = m.MultiplyVector(i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
                float len = col.magnitude;
                axes[i] = len > 0f ? col / len : Vector3.zero;
                half[i] = Math.Abs((i == 0 ? localSize.x : i == 1 ? localSize.y : localSize.z) * 0.5f * len);
            }
            return CastGeometry.SweptBox(c, axes, half, origin, dir, radius, out distance, out point, out normal);
        }

        internal static void LocalBoxWorldBounds(Transform t, Vector3 localCenter, Vector3 localSize, out Vector3 min, out Vector3 max)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 e = localSize * 0.5f;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = localCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 p = m.MultiplyPoint3x4(corner);
                min = CastGeometry.Min(min, p);
                max = CastGeometry.Max(max, p);
            }
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBoxWorldBounds(transform, center, size, out min, out max);
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            return CastLocalBox(center, size, origin, dir, radius, out distance, out point, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Abs(radius) * MaxAbs(MaxAbs(s.x, s.y), s.z);
            }
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            min = c - new Vector3(r, r, r);
            max = c + new Vector3(r, r, r);
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float distance, out Vector3 point, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            point = normal = Vector3.zero;
            if (!CastGeometry.Sphere(c, r + castRadius, origin, dir, out distance))
            {
                return false;
            }
            normal = (origin + dir * distance - c).normalized;
            point = c + normal * r;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>Axis of the capsule: 0 X, 1 Y, 2 Z.</summary>
        public int direction = 1;

        /// <summary>The capsule's inner segment and radius in world space.</summary>
        private void WorldSegment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = Math.Abs(direction == 0 ? s.x : direction == 2 ? s.z : s.y);
            float sideScale = direction == 0 ? MaxAbs(s.y, s.z) : direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z);
            r = Math.Abs(radius) * sideScale;
            float halfSegment = Math.Max(Math.Abs(height) * axisScale * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = (transform.rotation * axis).normalized;
            a = c - worldAxis * halfSegment;
            b = c + worldAxis * halfSegment;
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 a, b;
            float r;
            WorldSegment(out a, out b, out r);
            Vector3 e = new Vector3(r, r, r);
            min = CastGeometry.Min(a, b) - e;
            max = CastGeometry.Max(a, b) + e;
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float distance, out Vector3 point, out Vector3 normal)
        {
            Vector3 a, b;
            float r;
            WorldSegment(out a, out b, out r);
            point = normal = Vector3.zero;
            if (!CastGeometry.Capsule(a, b, r + castRadius, origin, dir, out distance))
            {
                return false;
            }
            Vector3 hit = origin + dir * distance;
            Vector3 onAxis = CastGeometry.ClosestOnSegment(a, b, hit);
            normal = (hit - onAxis).normalized;
            point = onAxis + normal * r;
            return true;
        }
    }

    /// <summary>Cast through the bounds of its mesh (a box in local space).</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        private Bounds LocalBounds
        {
            get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); }
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Bounds b = LocalBounds;
            LocalBoxWorldBounds(transform, b.center, b.size, out min, out max);
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            Bounds b = LocalBounds;
            return CastLocalBox(b.center, b.size, origin, dir, radius, out distance, out point, out normal);
        }
    }
}
