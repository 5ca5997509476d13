// Stand-in for the Unity engine's physics: gravity on rigidbodies that are not kinematic, and
// colliders as axis-aligned boxes of their size around their object's position.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Only this object's own Rigidbody counts here, unlike Unity, which also finds one on a
        /// parent.
        /// </summary>
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 min = transform.position - size * 0.5f, max = transform.position + size * 0.5f;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal bool Overlaps(Collider other)
        {
            var d = transform.position - other.transform.position;
            var reach = (size + other.size) * 0.5f;
            return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>
    /// This collider has no mesh and is the same box of size as any other collider, unlike Unity,
    /// where its shape comes from its mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Engine.Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0
                && Vector3.Distance(position, c.ClosestPoint(position)) <= radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1) =>
            OverlapSphere(position, radius, layerMask).Length > 0;

        internal static void Reset()
        {
            triggers.Clear();
            contacts.Clear();
        }

        // Moves the falling bodies, then tells both sides of each pair that meets, stays or parts.
        internal static void Step()
        {
            foreach (var body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.velocity += gravity * Time.fixedDeltaTime;
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            var colliders = Engine.Live<Collider>();
            var nowTriggers = new HashSet<(Collider, Collider)>();
            var nowContacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null || !a.Overlaps(b)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        nowTriggers.Add((a, b));
                        if (!triggers.Contains((a, b))) Tell(a, b, "OnTriggerEnter", b, a);
                        Tell(a, b, "OnTriggerStay", b, a);
                    }
                    else if (nowContacts.Add((a, b)) && !contacts.Contains((a, b)))
                        Tell(a, b, "OnCollisionEnter", new Collision { gameObject = b.gameObject }, new Collision { gameObject = a.gameObject });
                }
            foreach (var (a, b) in triggers.Where(p => !nowTriggers.Contains(p) && p.Item1 && p.Item2).ToList())
                Tell(a, b, "OnTriggerExit", b, a);
            triggers = nowTriggers;
            contacts = nowContacts;
        }

        static void Tell(Collider a, Collider b, string message, object toA, object toB)
        {
            foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList()) behaviour.Send(message, toA);
            foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList()) behaviour.Send(message, toB);
        }
    }
}
