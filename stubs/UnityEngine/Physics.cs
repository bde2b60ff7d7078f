// A plain stand-in for the Unity engine's 2D physics, with only the members that src/ and play/
// call: bodies move by their velocity, axis-aligned boxes meet, and the scripts hear of it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Bodies here move only by their velocity, with no mass, drag or gravity, while a Unity
    /// Rigidbody2D is pulled down by gravity unless its gravity scale is zero.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public bool IsTouchingLayers(int layerMask) =>
            Physics2D.contacts.Any(p => p.a.attachedRigidbody == this && (layerMask & 1 << p.b.gameObject.layer) != 0
                                     || p.b.attachedRigidbody == this && (layerMask & 1 << p.a.gameObject.layer) != 0);
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                        return body;
                return null;
            }
        }
    }

    // An axis-aligned box at its object's position.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        public Transform transform => gameObject.transform;
    }

    public struct ContactFilter2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(BoxCollider2D a, BoxCollider2D b)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
                ignored.Add(LayerPair(layer1, layer2));
            else
                ignored.Remove(LayerPair(layer1, layer2));
        }

        static (int, int) LayerPair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, List<RaycastHit2D> results)
        {
            results.Clear();
            var d = direction.normalized;
            foreach (var c in Colliders())
            {
                Vector2 min = (Vector2)c.transform.position - c.size / 2, max = min + c.size;
                float near = 0, far = float.MaxValue;
                bool Slab(float o, float dir, float lo, float hi)
                {
                    if (MathF.Abs(dir) < 1e-6f)
                        return o >= lo && o <= hi;
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                    return near <= far;
                }
                if (Slab(origin.x, d.x, min.x, max.x) && Slab(origin.y, d.y, min.y, max.y))
                    results.Add(new RaycastHit2D { collider = c, distance = near });
            }
            results.Sort((h1, h2) => h1.distance.CompareTo(h2.distance));
            return results.Count;
        }

        /// <summary>
        /// Only box colliders take part in casts and contacts here, while Unity also uses circles,
        /// polygons and other shapes.
        /// </summary>
        static List<BoxCollider2D> Colliders() =>
            Engine.Live().SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        // One physics step, run after FixedUpdate.
        internal static void Simulate()
        {
            foreach (var body in Engine.Live().SelectMany(o => o.components.OfType<Rigidbody2D>()))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var colliders = Colliders();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var entered = new List<(BoxCollider2D a, BoxCollider2D b, Vector2 normal)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = bodies[a], bodyB = bodies[b];
                    if (bodyA == bodyB || ignored.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer)))
                        continue;
                    // The normal points from b towards a, along the axis of least overlap.
                    Vector2 gap = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
                    float overlapX = reach.x - MathF.Abs(gap.x), overlapY = reach.y - MathF.Abs(gap.y);
                    if (overlapX < -1e-3f || overlapY < -1e-3f)
                        continue;
                    var normal = overlapX < overlapY ? new Vector2(MathF.Sign(gap.x), 0) : new Vector2(0, MathF.Sign(gap.y));
                    // Only a body against a collider without a body is pushed apart here. Two
                    // overlapping bodies pass through each other, which Unity's solver would
                    // separate.
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        float depth = MathF.Max(0, MathF.Min(overlapX, overlapY));
                        if (bodyB == null)
                            PutOutside(bodyA, a, normal, depth);
                        else if (bodyA == null)
                            PutOutside(bodyB, b, -normal, depth);
                    }
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b)))
                        entered.Add((a, b, normal));
                }
            contacts = touching;
            // Only enter messages are sent here. Unlike Unity, there is no OnCollisionStay2D,
            // OnCollisionExit2D, OnTriggerStay2D or OnTriggerExit2D.
            foreach (var (a, b, normal) in entered)
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter2D", Hit(b, normal));
                    b.gameObject.SendMessage("OnCollisionEnter2D", Hit(a, -normal));
                }
        }

        static Collision2D Hit(Collider2D other, Vector2 normal) =>
            new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };

        // A body that runs into a solid collider without a body goes back outside it, and loses or
        // reflects its velocity along the normal.
        static void PutOutside(Rigidbody2D body, Collider2D collider, Vector2 normal, float depth)
        {
            body.transform.position += (Vector3)(normal * depth);
            float along = Vector2.Dot(body.velocity, normal);
            if (along < 0)
                body.velocity -= normal * along * (1 + (collider.sharedMaterial?.bounciness ?? 0));
        }
    }
}
