// A plain stand-in for the Unity engine: box colliders, bodies that fall and land, blocked moves,
// trigger contacts and the box cast, as plain as the game's scripts need them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        /// <summary>Relative to its object; the object's scale does not change the box.</summary>
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;

        /// <summary>Faces that only touch do not overlap: it takes more than a rounding error.</summary>
        internal bool Overlaps(BoxCollider o) => OverlapsFromAbove(o) && Min.y < o.Max.y - Physics.skin && o.Min.y < Max.y - Physics.skin;

        /// <summary>Overlaps on x and z: their footprints overlap.</summary>
        internal bool OverlapsFromAbove(BoxCollider o) =>
            Min.x < o.Max.x - Physics.skin && o.Min.x < Max.x - Physics.skin && Min.z < o.Max.z - Physics.skin && o.Min.z < Max.z - Physics.skin;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>A solid body does not move into a solid collider that it did not already overlap.</summary>
        public void MovePosition(Vector3 position)
        {
            BoxCollider own = GetComponent<BoxCollider>();
            Vector3 from = transform.position;
            List<BoxCollider> before = own is null || own.isTrigger ? null : Physics.SolidsAround(this).Where(own.Overlaps).ToList();
            transform.position = position;
            if (before != null && Physics.SolidsAround(this).Any(c => own.Overlaps(c) && !before.Contains(c)))
                transform.position = from;
        }
    }

    public static class Physics
    {
        internal const float skin = 1e-4f;
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The solid colliders that are not the body's own or its children's.</summary>
        internal static IEnumerable<BoxCollider> SolidsAround(Rigidbody body) =>
            Object.FindObjectsOfType<BoxCollider>().Where(c => !c.isTrigger && !c.transform.IsWithin(body.transform));

        /// <summary>Every collider, triggers too, that the box touches as it sweeps; every object is on
        /// layer 0. The sweep is taken as the box around its start and its end, as a straight sweep is.</summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
        {
            if ((layerMask & 1) == 0) return new RaycastHit[0];
            Vector3 end = center + direction.normalized * maxDistance;
            Vector3 min = new Vector3(System.Math.Min(center.x, end.x), System.Math.Min(center.y, end.y), System.Math.Min(center.z, end.z)) - halfExtents;
            Vector3 max = new Vector3(System.Math.Max(center.x, end.x), System.Math.Max(center.y, end.y), System.Math.Max(center.z, end.z)) + halfExtents;
            return Object.FindObjectsOfType<BoxCollider>()
                .Where(c => c.Min.x <= max.x && min.x <= c.Max.x && c.Min.y <= max.y && min.y <= c.Max.y && c.Min.z <= max.z && min.z <= c.Max.z)
                .Select(c => new RaycastHit { transform = c.transform }).ToArray();
        }

        /// <summary>After FixedUpdate: gravity, landing on the top face of a solid collider under the
        /// body's footprint, then OnTriggerEnter to both objects of each new trigger contact.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic && b.useGravity))
            {
                body.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
                BoxCollider own = body.GetComponent<BoxCollider>();
                float bottom = own is null ? 0 : own.Min.y;
                body.transform.position += body.velocity * Time.fixedDeltaTime;
                if (own is null || own.isTrigger || body.velocity.y >= 0) continue;
                float[] faces = SolidsAround(body)
                    .Where(c => c.Max.y <= bottom + skin && c.Max.y > own.Min.y && own.OverlapsFromAbove(c))
                    .Select(c => c.Max.y).ToArray();
                if (faces.Length == 0) continue;
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x, faces.Max() - own.center.y + own.size.y / 2, p.z);
                body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
            }

            BoxCollider[] all = Object.FindObjectsOfType<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach ((BoxCollider a, BoxCollider b) in now.Where(p => !touching.Contains(p)))
            {
                a.gameObject.Send("OnTriggerEnter", b);
                b.gameObject.Send("OnTriggerEnter", a);
            }
            touching = now;
        }
    }
}
