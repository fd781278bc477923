// Stand-in for the Unity engine (UnityEngine): layers, sphere colliders and the ray and overlap queries over them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only sphere colliders on layers in the mask take part in queries, which use plain ray–sphere
    /// and centre-distance arithmetic.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    /// <summary>
    /// Layer numbers are fixed here, as a project's tag manager would set them.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Enemy", "Island", "ResOnIsland", "ResOnIslandExisting"
        };

        public int value;

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest sphere that the ray enters (or starts inside) within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            foreach (SphereCollider sphere in Colliders(layerMask))
            {
                Vector3 oc = origin - Center(sphere);
                float b = Vector3.Dot(oc, dir);
                float disc = b * b - Vector3.Dot(oc, oc) + sphere.radius * sphere.radius;
                if (disc < 0)
                {
                    continue;
                }

                // A ray that starts inside a sphere hits where it leaves, whereas Unity does not
                // report that collider.
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0)
                {
                    t = -b + Mathf.Sqrt(disc);
                }

                if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = sphere, point = origin + dir * t, distance = t };
                }
            }

            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            // The radius is not scaled by the transform, unlike Unity.
            return Colliders(layerMask).Where(c => (Center(c) - position).magnitude <= radius + c.radius).ToArray();
        }

        private static Vector3 Center(SphereCollider sphere) => sphere.transform.position + sphere.center;

        private static IEnumerable<SphereCollider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<SphereCollider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
        }
    }
}
