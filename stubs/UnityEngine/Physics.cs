// A plain stand-in for the Unity engine's physics: a turned box counts as the world box that holds it, spheres
// are spheres, bodies move by their velocity. Overlapping pairs where one side has a Rigidbody get
// the trigger or collision messages; nothing pushes back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction, staticFriction, bounciness;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        /// <summary>Pushes away from the centre, less with distance; upwardsModifier lifts as Unity's does.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 away = transform.position - from;
            float distance = Vector3.Distance(transform.position, explosionPosition);
            // With a radius of 0, this returns early for every body that is not exactly at the
            // centre, and a body exactly there divides 0 by 0. Unity applies the full force at any
            // distance when the radius is 0.
            if (distance > explosionRadius) return;
            float strength = explosionForce * (1f - distance / explosionRadius) / mass;
            velocity += (away == Vector3.zero ? Vector3.up : away.normalized) * strength * 0.02f;
        }
    }

    public abstract class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal abstract Vector3 Center { get; }
        /// <summary>Half the size of a box, or the radius of a sphere in each axis.</summary>
        internal abstract Vector3 Extents { get; }
        internal abstract bool IsSphere { get; }

        internal bool Overlaps(Collider other)
        {
            if (IsSphere && other.IsSphere) return Vector3.Distance(Center, other.Center) <= Extents.x + other.Extents.x;
            if (IsSphere || other.IsSphere)
            {
                Collider sphere = IsSphere ? this : other, box = IsSphere ? other : this;
                return BoxDistance(box, sphere.Center) <= sphere.Extents.x;
            }
            Vector3 d = Center - other.Center, e = Extents + other.Extents;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        internal static float BoxDistance(Collider box, Vector3 point)
        {
            Vector3 d = point - box.Center, e = box.Extents;
            var outside = new Vector3(Math.Max(Math.Abs(d.x) - e.x, 0), Math.Max(Math.Abs(d.y) - e.y, 0), Math.Max(Math.Abs(d.z) - e.z, 0));
            return outside.magnitude;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 Extents
        {
            get
            {
                Vector3 e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                Vector3 x = transform.right * e.x, y = transform.up * e.y, z = transform.forward * e.z;
                return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            }
        }
        internal override bool IsSphere { get { return false; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Vector3(r, r, r);
            }
        }
        internal override bool IsSphere { get { return true; } }
    }

    /// <summary>What a collision message tells about the other side.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => c.IsSphere
                ? Vector3.Distance(c.Center, position) <= radius + c.Extents.x
                : Collider.BoxDistance(c, position) <= radius).ToArray();
        }

        static List<Collider> Colliders()
        {
            return Engine.LiveObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()))
            {
                // Only velocity moves a body here. There is no gravity, no drag and no pushing
                // apart of overlaps, whereas a Unity Rigidbody falls under gravity by default.
                body.transform.position += body.velocity * deltaTime;
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody a = all[i].attachedRigidbody, b = all[j].attachedRigidbody;
                    if ((a is null && b is null) || ReferenceEquals(a, b) || !all[i].Overlaps(all[j])) continue;
                    now.Add((all[i], all[j]));
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                // A collision pair only ever gets OnCollisionEnter here; Unity also sends
                // OnCollisionStay while the pair keeps touching and OnCollisionExit when it parts.
                if (!before.Contains(pair)) Tell(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                else if (trigger) Tell(pair, "OnTriggerStay");
            }
            foreach (var pair in before)
            {
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && Alive(pair.Item1) && Alive(pair.Item2)) Tell(pair, "OnTriggerExit");
            }
        }

        static bool Alive(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>Both sides hear of the other, on the collider's object and on its body's object.</summary>
        static void Tell((Collider, Collider) pair, string message)
        {
            Tell(pair.Item1, pair.Item2, message);
            if (Alive(pair.Item1) && Alive(pair.Item2)) Tell(pair.Item2, pair.Item1, message);
        }

        static void Tell(Collider self, Collider other, string message)
        {
            object arg = message.StartsWith("OnTrigger") ? (object)other : new Collision { collider = other };
            Engine.Send(self.gameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (!(body is null) && !ReferenceEquals(body.gameObject, self.gameObject) && !body.destroyed) Engine.Send(body.gameObject, message, arg);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
