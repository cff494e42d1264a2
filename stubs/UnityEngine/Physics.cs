// Stand-in for the Unity engine's physics queries and camera: BoxCollider ray tests (Physics.RaycastAll),
// Collider.bounds, and an orthographic Camera mapping between screen and world (NGUI UIRoot-like).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>The world-space box around the collider (its centre only; a box is centred on its object).</summary>
        public Bounds bounds { get { return new Bounds { center = transform.position }; } }
    }

    /// <summary>A box of the given size centred on its object.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>Entry distance of the ray along its (unit) direction, or -1. A ray starting inside misses, as in Unity.</summary>
        internal float Intersect(Vector3 origin, Vector3 direction)
        {
            Vector3 s = transform.lossyScale;
            if (s.x == 0 || s.y == 0 || s.z == 0 || size == Vector3.zero) return -1;
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            Vector3 max = size * 0.5f, min = -max;
            double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                double oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                double da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                double lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                double hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-12)
                {
                    if (oa < lo || oa > hi) return -1;
                    continue;
                }
                double t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) { double tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1;
            }
            if (tMin < 0) return -1;
            return (float)tMin;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }

        /// <summary>BoxColliders on active objects whose layer is in the mask, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (GameObject root in EngineLoop.Roots()) Collect(root, origin, dir, maxDistance, layerMask, hits);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static void Collect(GameObject go, Vector3 origin, Vector3 dir, float maxDistance, int layerMask, List<RaycastHit> hits)
        {
            if (!go.m_ActiveSelf) return;
            if ((layerMask & (1 << go.layer)) != 0)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is BoxCollider box && !box.m_Destroyed && box.enabled)
                    {
                        float t = box.Intersect(origin, dir);
                        if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = box, distance = t, point = origin + dir * t });
                    }
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Collect(child.gameObject, origin, dir, maxDistance, layerMask, hits);
        }
    }

    /// <summary>Orthographic camera looking along +z: world y spans -orthographicSize..+orthographicSize over
    /// Screen.height around the camera position, x likewise scaled by the aspect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public float nearClipPlane = 0.3f;

        public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled Camera tagged "MainCamera" on an active object of the loaded scenes, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineLoop.Roots())
                {
                    Camera found = Find(root);
                    if (found != null) return found;
                }
                return null;
            }
        }

        static Camera Find(GameObject go)
        {
            if (!go.m_ActiveSelf) return null;
            foreach (Component c in go.m_Components)
            {
                if (c is Camera cam && !cam.m_Destroyed && cam.enabled && go.tag == "MainCamera") return cam;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Camera found = Find(child.gameObject);
                if (found != null) return found;
            }
            return null;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = Screen.height == 0 ? 1 : Screen.height, w = Screen.width == 0 ? 1 : Screen.width;
            return new Vector3(
                c.x + (position.x / w - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (position.y / h - 0.5f) * 2f * orthographicSize,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                ((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((position.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                position.z - c.z);
        }

        /// <summary>Starts on the near plane and runs along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(p, Vector3.forward);
        }
    }
}
