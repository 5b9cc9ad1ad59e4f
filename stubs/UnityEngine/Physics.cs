// Stand-in for the Unity engine (not the engine itself): plain 2D box physics, that is motion,
// gravity, resting on solid boxes, contact and trigger messages, and ray, area and circle queries.
// See README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1f;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Gravity = -9.81f, ContactGap = 0.01f;

        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        // Boxes pushed apart in this step touched, wherever they move after.
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> pushed = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static List<BoxCollider2D> Boxes() =>
            Host.Live<BoxCollider2D>().Where(b => b.enabled).ToList();

        /// <summary>
        /// Triggers never count here, so Raycast, OverlapAreaAll and CircleCast skip them; Unity's
        /// queries hit triggers by default, as Physics2D.queriesHitTriggers starts true.
        /// </summary>
        static IEnumerable<BoxCollider2D> Solid(int layerMask) =>
            Boxes().Where(b => !b.isTrigger && (layerMask & (1 << b.gameObject.layer)) != 0);

        internal static void Reset() => touching.Clear();

        /// <summary>One fixed step: move every body, rest dynamic ones on solid boxes, then send the
        /// contact messages.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Host.Live<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity.y += Gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.bodyType == RigidbodyType2D.Dynamic) PushOut(body);
            }
            Contacts();
        }

        static void PushOut(Rigidbody2D body)
        {
            var boxes = Boxes().Where(b => !b.isTrigger).ToList();
            foreach (var own in boxes.Where(b => ReferenceEquals(b.attachedRigidbody, body)))
                foreach (var other in boxes.Where(b => !ReferenceEquals(b.attachedRigidbody, body)))
                {
                    Bounds a = own.bounds, b = other.bounds;
                    float overlapX = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
                    float overlapY = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                    if (overlapX <= 1e-4f || overlapY <= 1e-4f) continue;
                    pushed.Add((own, other));
                    pushed.Add((other, own));
                    // Out along the shallower axis, losing the velocity that pointed in.
                    if (overlapX < overlapY)
                    {
                        float side = a.center.x < b.center.x ? -1f : 1f;
                        // Only this body moves, by the full overlap, even when the other box
                        // belongs to a dynamic body too; Unity's solver shares the correction
                        // between both bodies by mass.
                        body.transform.position += new Vector3(side * overlapX, 0f);
                        if (body.velocity.x * side < 0f) body.velocity.x = 0f;
                    }
                    else
                    {
                        float side = a.center.y < b.center.y ? -1f : 1f;
                        body.transform.position += new Vector3(0f, side * overlapY);
                        if (body.velocity.y * side < 0f) body.velocity.y = 0f;
                    }
                }
        }

        static float Gap(Bounds a, Bounds b, int axis)
        {
            float aMin = axis == 0 ? a.min.x : a.min.y, aMax = axis == 0 ? a.max.x : a.max.y;
            float bMin = axis == 0 ? b.min.x : b.min.y, bMax = axis == 0 ? b.max.x : b.max.y;
            return Math.Max(aMin - bMax, bMin - aMax);
        }

        static void Contacts()
        {
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Rigidbody2D ra = boxes[i].attachedRigidbody, rb = boxes[j].attachedRigidbody;
                    // Every pair with at least one body, and two different bodies, is checked, so
                    // kinematic bodies touching static boxes or each other report collisions;
                    // Unity sends collision messages for those pairs only with
                    // useFullKinematicContacts on, though it still sends trigger messages.
                    if ((ra is null && rb is null) || ReferenceEquals(ra, rb)) continue;
                    Bounds a = boxes[i].bounds, b = boxes[j].bounds;
                    if ((Gap(a, b, 0) <= ContactGap && Gap(a, b, 1) <= ContactGap) || pushed.Contains((boxes[i], boxes[j]))) now.Add((boxes[i], boxes[j]));
                }
            pushed.Clear();
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Message(pair, "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Message(pair, "Exit");
            touching = now;
        }

        static void Message((BoxCollider2D a, BoxCollider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (!self.gameObject.activeInHierarchy) continue;
                object argument = trigger ? (object)other : new Collision2D { gameObject = other.gameObject };
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Host.Send(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", argument);
            }
        }

        /// <summary>The nearest solid box on the ray; one holding the origin is hit at once, while a
        /// ray leaving a box from its edge is not.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            Collider2D nearest = null;
            float nearestT = float.PositiveInfinity;
            foreach (var box in Solid(layerMask))
            {
                Bounds b = box.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool missed = false;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float min = axis == 0 ? b.min.x : b.min.y, max = axis == 0 ? b.max.x : b.max.y;
                    if (d == 0f)
                    {
                        missed |= o < min || o > max;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                float t = Math.Max(enter, 0f);
                if (missed || exit <= t || t > distance || t >= nearestT) continue;
                nearest = box;
                nearestT = t;
            }
            return new RaycastHit2D { collider = nearest };
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            var area = new Bounds((pointA + pointB) * 0.5f, new Vector2(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y)));
            return Solid(layerMask).Where(b => Gap(area, b.bounds, 0) <= 0f && Gap(area, b.bounds, 1) <= 0f).ToArray();
        }

        /// <summary>Only a cast of distance 0: the box nearest the centre among those the circle meets.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Collider2D nearest = null;
            float nearestGap = radius;
            foreach (var box in Solid(layerMask))
            {
                Bounds b = box.bounds;
                float dx = Math.Max(Math.Max(b.min.x - origin.x, origin.x - b.max.x), 0f);
                float dy = Math.Max(Math.Max(b.min.y - origin.y, origin.y - b.max.y), 0f);
                float gap = (float)Math.Sqrt(dx * dx + dy * dy);
                if (gap > nearestGap || (nearest != null && gap == nearestGap)) continue;
                nearest = box;
                nearestGap = gap;
            }
            return new RaycastHit2D { collider = nearest };
        }
    }
}
