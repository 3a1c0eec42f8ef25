// Stand-in for the Unity engine (2D physics: Physics2D, Collider2D and its shapes, Rigidbody2D, RaycastHit2D,
// Collision2D, ColliderDistance2D, PhysicsMaterial2D and the 2D enums).
// Real as far as the game's jobs need it: queries (raycasts, box casts, overlaps, touching, distance) are answered
// from the world bounds (axis-aligned boxes) of the enabled colliders on active objects, with layer masks and the
// layer collision matrix. Each fixed step, bodies move by their velocity, a dynamic body's solid colliders stopping
// at the solid colliders they meet (no gravity, no bounce, no joints, no friction), then trigger messages (OnTriggerEnter2D/Stay2D/Exit2D) are sent for overlapping pairs where
// one collider is a trigger and one of them has a Rigidbody2D, and collision messages (OnCollisionEnter2D/Stay2D/
// Exit2D) for overlapping solid pairs where one has a dynamic body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical, Horizontal }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
    }

    public struct RaycastHit2D
    {
        internal Collider2D hitCollider;

        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }

        public Collider2D collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA { get; set; }
        public Vector2 pointB { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public bool isOverlapped { get { return distance < 0f; } }
        public bool isValid { get; set; }
    }

    public class Collision2D
    {
        internal Collider2D other;
        internal Vector2 velocity;

        /// <summary>The other collider.</summary>
        public Collider2D collider { get { return other; } }
        public Transform transform { get { return other.transform; } }
        public GameObject gameObject { get { return other.gameObject; } }
        /// <summary>The other body's velocity relative to this one.</summary>
        public Vector2 relativeVelocity { get { return velocity; } }
        public bool enabled { get { return true; } }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>A force over one fixed step changes a dynamic body's velocity; there is no torque here, so the point does not matter.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            if (isKinematic || mass <= 0f) return;
            velocity += force / mass * Time.fixedDeltaTime;
        }

        public bool IsTouching(Collider2D collider)
        {
            foreach (Collider2D own in Colliders())
            {
                if (Physics2D.IsTouching(own, collider)) return true;
            }
            return false;
        }

        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers)
        {
            foreach (Collider2D own in Colliders())
            {
                if (own.IsTouchingLayers(layerMask)) return true;
            }
            return false;
        }

        internal override void OnEngineEnable() { Physics2D.s_Bodies.Add(this); }
        internal override void OnEngineDisable() { Physics2D.s_Bodies.Remove(this); }

        internal IEnumerable<Collider2D> Colliders()
        {
            foreach (Collider2D collider in GetComponentsInChildren<Collider2D>())
            {
                if (collider.attachedRigidbody == this && collider.IsLive()) yield return collider;
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        private PhysicsMaterial2D _material;

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public PhysicsMaterial2D sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        public float friction { get { return _material != null ? _material.friction : (attachedRigidbody != null && attachedRigidbody.sharedMaterial != null ? attachedRigidbody.sharedMaterial.friction : 0.4f); } }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The world axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 min, max;
                WorldBox(out min, out max);
                return new Bounds(new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, transform.position.z), new Vector3(max.x - min.x, max.y - min.y, 0f));
            }
        }

        /// <summary>The shape's corner points (or its box) in local space, before the offset is added.</summary>
        internal abstract Vector2[] LocalPoints();

        internal void WorldBox(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
            max = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
            foreach (Vector2 p in LocalPoints())
            {
                Vector3 world = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0f));
                min = Vector2.Min(min, world);
                max = Vector2.Max(max, world);
            }
            if (float.IsInfinity(min.x))
            {
                min = transform.position;
                max = transform.position;
            }
        }

        internal bool IsLive() { return m_EnableSent && !m_Destroyed; }

        internal override void OnEngineEnable() { Physics2D.s_Colliders.Add(this); }
        internal override void OnEngineDisable() { Physics2D.s_Colliders.Remove(this); }

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 min, max;
            WorldBox(out min, out max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            Vector2 min, max;
            WorldBox(out min, out max);
            return new Vector2(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y));
        }

        public bool IsTouching(Collider2D collider) { return Physics2D.IsTouching(this, collider); }

        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers) { return Physics2D.IsTouchingLayers(this, layerMask); }

        public ColliderDistance2D Distance(Collider2D collider) { return Physics2D.Distance(this, collider); }

        /// <summary>Sweeps this collider's box along a direction against the layers its own layer collides with; hits on its
        /// own body are left out.</summary>
        public int Cast(Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, bool ignoreSiblingColliders = true)
        {
            Vector2 min, max;
            WorldBox(out min, out max);
            Rigidbody2D body = attachedRigidbody;
            return Physics2D.Sweep((min + max) / 2f, (max - min) / 2f, direction, distance, Physics2D.GetLayerCollisionMask(gameObject.layer), results,
                c => c != this && (!ignoreSiblingColliders || body == null || c.attachedRigidbody != body));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] LocalPoints()
        {
            Vector2 h = size / 2f;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2[] LocalPoints()
        {
            // The engine scales a circle by the larger of the two scales, so the box is built already scaled.
            Vector3 scale = transform.lossyScale;
            float s = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            float rx = Mathf.Abs(scale.x) > 0f ? radius * s / Mathf.Abs(scale.x) : 0f;
            float ry = Mathf.Abs(scale.y) > 0f ? radius * s / Mathf.Abs(scale.y) : 0f;
            return new[] { new Vector2(-rx, -ry), new Vector2(rx, -ry), new Vector2(rx, ry), new Vector2(-rx, ry) };
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction { get; set; }

        internal override Vector2[] LocalPoints()
        {
            // The capsule is taken as its full box, and direction is not used. Unity rounds the
            // ends, so a query near a corner can hit here and miss in Unity.
            Vector2 h = size / 2f;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private readonly List<Vector2[]> _paths = new List<Vector2[]>();

        public Vector2[] GetPath(int index) { return (Vector2[])_paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            while (_paths.Count <= index) _paths.Add(new Vector2[0]);
            _paths[index] = (Vector2[])points.Clone();
        }

        internal override Vector2[] LocalPoints()
        {
            // Only the box around every path's points counts. Unity tests the polygon itself, so
            // points inside the box but outside the shape hit here only.
            List<Vector2> all = new List<Vector2>();
            foreach (Vector2[] path in _paths) all.AddRange(path);
            return all.ToArray();
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;
        public const int IgnoreRaycastLayer = 4;

        private static readonly int[] CollisionMasks = NewMatrix();
        private static readonly HashSet<(Collider2D, Collider2D)> TriggerPairs = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
        private static readonly HashSet<(Collider2D, Collider2D)> CollisionPairs = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        /// <summary>
        /// This is only stored. The step here applies no gravity, whereas Unity accelerates dynamic
        /// bodies by gravity times gravityScale.
        /// </summary>
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        // Colliders this close count as touching, like the engine's contact offset.
        private const float ContactOffset = 0.01f;

        private static int[] NewMatrix()
        {
            int[] masks = new int[32];
            for (int i = 0; i < 32; i++) masks[i] = -1;
            return masks;
        }

        // == Layer collision matrix ==

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                CollisionMasks[layer1] &= ~(1 << layer2);
                CollisionMasks[layer2] &= ~(1 << layer1);
            }
            else
            {
                CollisionMasks[layer1] |= 1 << layer2;
                CollisionMasks[layer2] |= 1 << layer1;
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (CollisionMasks[layer1] & (1 << layer2)) == 0; }

        internal static int GetLayerCollisionMask(int layer) { return CollisionMasks[layer]; }

        // == Queries ==

        // The enabled colliders and the bodies on active objects, kept up to date by their enable/disable hooks.
        internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();

#pragma warning disable CA2255 // the stand-in hooks its physics step into the frame loop when the assembly loads
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            EngineLoop.AfterFixedUpdate += () => Step(Time.fixedDeltaTime);
            EngineLoop.OnReset += () =>
            {
                TriggerPairs.Clear();
                CollisionPairs.Clear();
                for (int i = 0; i < 32; i++) CollisionMasks[i] = -1;
            };
        }

        /// <summary>A copy of the live colliders (messages sent while walking it may change the set).</summary>
        internal static List<Collider2D> LiveColliders() { return new List<Collider2D>(s_Colliders); }

        private static bool InMask(Collider2D collider, int layerMask) { return (layerMask & (1 << collider.gameObject.layer)) != 0; }

        private static bool BoxesOverlap(Vector2 minA, Vector2 maxA, Vector2 minB, Vector2 maxB, float slack)
        {
            return minA.x <= maxB.x + slack && minB.x <= maxA.x + slack && minA.y <= maxB.y + slack && minB.y <= maxA.y + slack;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] results = new RaycastHit2D[1];
            return RaycastNonAlloc(origin, direction, results, distance, layerMask) > 0 ? results[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = SweepAll(origin, Vector2.zero, direction, distance, layerMask, null);
            return hits.ToArray();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Sweep(origin, Vector2.zero, direction, distance, layerMask, results, null);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        /// <summary>Box cast of the box's axis-aligned bounds (a non-zero angle widens the box to its rotated bounds).</summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Sweep(origin, RotatedHalfSize(size, angle), direction, distance, layerMask, results, null);
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = OverlapBoxList(point, size, angle, layerMask);
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            return OverlapBoxList(point, size, angle, layerMask).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = OverlapCircleList(point, radius, layerMask);
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D collider in LiveColliders())
            {
                if (InMask(collider, layerMask) && collider.OverlapPoint(point)) return collider;
            }
            return null;
        }

        public static bool IsTouching(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 == null || collider2 == null || collider1 == collider2) return false;
            if (!collider1.IsLive() || !collider2.IsLive()) return false;
            Vector2 minA, maxA, minB, maxB;
            collider1.WorldBox(out minA, out maxA);
            collider2.WorldBox(out minB, out maxB);
            // This is worked out now from the boxes with a small slack. Unity answers from the
            // contacts of the last physics step, so a move since then shows here but not there.
            return BoxesOverlap(minA, maxA, minB, maxB, ContactOffset);
        }

        public static bool IsTouchingLayers(Collider2D collider, int layerMask = AllLayers)
        {
            if (collider == null || !collider.IsLive()) return false;
            foreach (Collider2D other in LiveColliders())
            {
                if (other != collider && InMask(other, layerMask) && IsTouching(collider, other)) return true;
            }
            return false;
        }

        /// <summary>Distance between the two colliders' boxes; negative when they overlap.</summary>
        public static ColliderDistance2D Distance(Collider2D colliderA, Collider2D colliderB)
        {
            if (colliderA == null || colliderB == null) return new ColliderDistance2D();
            Vector2 minA, maxA, minB, maxB;
            colliderA.WorldBox(out minA, out maxA);
            colliderB.WorldBox(out minB, out maxB);
            float gapX = Mathf.Max(minB.x - maxA.x, minA.x - maxB.x);
            float gapY = Mathf.Max(minB.y - maxA.y, minA.y - maxB.y);
            Vector2 centerA = (minA + maxA) / 2f;
            Vector2 centerB = (minB + maxB) / 2f;
            ColliderDistance2D result = new ColliderDistance2D { isValid = true };
            if (gapX < 0f && gapY < 0f)
            {
                // Overlapping: the way out is along the axis with the smaller overlap.
                bool alongX = gapX > gapY;
                float sign = alongX ? Mathf.Sign(centerB.x - centerA.x) : Mathf.Sign(centerB.y - centerA.y);
                result.normal = alongX ? new Vector2(sign, 0f) : new Vector2(0f, sign);
                result.distance = alongX ? gapX : gapY;
                result.pointA = colliderA.ClosestPoint(centerB);
                result.pointB = colliderB.ClosestPoint(centerA);
                return result;
            }
            Vector2 pointA = new Vector2(Mathf.Clamp(centerB.x, minA.x, maxA.x), Mathf.Clamp(centerB.y, minA.y, maxA.y));
            Vector2 pointB = new Vector2(Mathf.Clamp(pointA.x, minB.x, maxB.x), Mathf.Clamp(pointA.y, minB.y, maxB.y));
            pointA = new Vector2(Mathf.Clamp(pointB.x, minA.x, maxA.x), Mathf.Clamp(pointB.y, minA.y, maxA.y));
            Vector2 between = pointB - pointA;
            result.pointA = pointA;
            result.pointB = pointB;
            result.distance = between.magnitude;
            result.normal = result.distance > 0f ? between / result.distance : Vector2.zero;
            return result;
        }

        private static int Fill<T>(List<T> found, T[] results)
        {
            int count = Math.Min(found.Count, results.Length);
            for (int i = 0; i < count; i++) results[i] = found[i];
            return count;
        }

        private static Vector2 RotatedHalfSize(Vector2 size, float angle)
        {
            float radians = angle * Mathf.Deg2Rad;
            float c = Mathf.Abs(Mathf.Cos(radians));
            float s = Mathf.Abs(Mathf.Sin(radians));
            return new Vector2(size.x * c + size.y * s, size.x * s + size.y * c) / 2f;
        }

        private static List<Collider2D> OverlapBoxList(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Vector2 half = RotatedHalfSize(size, angle);
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in LiveColliders())
            {
                if (!InMask(collider, layerMask)) continue;
                Vector2 min, max;
                collider.WorldBox(out min, out max);
                if (BoxesOverlap(point - half, point + half, min, max, 0f)) found.Add(collider);
            }
            return found;
        }

        private static List<Collider2D> OverlapCircleList(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in LiveColliders())
            {
                if (!InMask(collider, layerMask)) continue;
                if ((collider.ClosestPoint(point) - point).sqrMagnitude <= radius * radius) found.Add(collider);
            }
            return found;
        }

        internal static int Sweep(Vector2 origin, Vector2 halfSize, Vector2 direction, float distance, int layerMask, RaycastHit2D[] results, Func<Collider2D, bool> filter)
        {
            return Fill(SweepAll(origin, halfSize, direction, distance, layerMask, filter), results);
        }

        /// <summary>
        /// Moves a box (half size zero for a ray) from origin along direction and returns the boxes it meets, nearest
        /// first. A box that already holds the start is hit at distance zero, as the engine does when queries start
        /// in colliders.
        /// </summary>
        private static List<RaycastHit2D> SweepAll(Vector2 origin, Vector2 halfSize, Vector2 direction, float distance, int layerMask, Func<Collider2D, bool> filter)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            // Unity's infinite casts have no reach limit; a cast here never reaches past this cap.
            if (float.IsPositiveInfinity(distance) || distance > 1e6f) distance = 1e6f;
            if (distance < 0f) distance = 0f;
            foreach (Collider2D collider in LiveColliders())
            {
                if (!InMask(collider, layerMask) || (filter != null && !filter(collider))) continue;
                Vector2 min, max;
                collider.WorldBox(out min, out max);
                // Grow the target by the moving box so the box's centre can be traced as a ray.
                Vector2 gMin = min - halfSize;
                Vector2 gMax = max + halfSize;
                float enter = 0f, exit = distance;
                Vector2 normal = -dir;
                bool inside = origin.x >= gMin.x && origin.x <= gMax.x && origin.y >= gMin.y && origin.y <= gMax.y;
                if (!inside && (!Slab(origin.x, dir.x, gMin.x, gMax.x, ref enter, ref exit, ref normal, Vector2.right)
                         || !Slab(origin.y, dir.y, gMin.y, gMax.y, ref enter, ref exit, ref normal, Vector2.up)))
                {
                    continue;
                }
                Vector2 centroid = origin + dir * enter;
                Vector2 point = inside ? origin : new Vector2(Mathf.Clamp(centroid.x, min.x, max.x), Mathf.Clamp(centroid.y, min.y, max.y));
                hits.Add(new RaycastHit2D
                {
                    hitCollider = collider,
                    point = point,
                    normal = normal,
                    distance = enter
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // One axis of the ray/box test: narrows [enter, exit] and records the normal of the face entered last.
        private static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit, ref Vector2 normal, Vector2 axis)
        {
            if (dir == 0f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir;
            float t2 = (max - origin) / dir;
            Vector2 n = dir > 0f ? -axis : axis;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            if (t1 > enter)
            {
                enter = t1;
                normal = n;
            }
            if (t2 < exit) exit = t2;
            return enter <= exit;
        }

        // == Fixed step ==

        /// <summary>One physics step: bodies move by their velocity, then trigger and collision messages are sent.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in s_Bodies.ToArray())
            {
                // A kinematic body moves unchecked, as in Unity, but unlike Unity the dynamic
                // bodies it runs into are not pushed aside.
                if (body.velocity != Vector2.zero) body.position += body.isKinematic ? body.velocity * deltaTime : Block(body, body.velocity * deltaTime);
                if (body.angularVelocity != 0f) body.rotation += body.angularVelocity * deltaTime;
            }
            SendContacts();
        }

        /// <summary>
        /// A dynamic body's move, vertical then horizontal, stopped where its solid colliders would enter another
        /// solid collider that their layers collide with (their velocity along that axis ends); colliders that
        /// already overlap don't hold each other.
        /// </summary>
        private static Vector2 Block(Rigidbody2D body, Vector2 move)
        {
            const float Skin = 0.001f;
            List<Collider2D> own = new List<Collider2D>();
            foreach (Collider2D collider in body.Colliders()) if (!collider.isTrigger) own.Add(collider);
            if (own.Count == 0) return move;
            Vector2 done = Vector2.zero;
            for (int axis = 1; axis >= 0; axis--)
            {
                float d = move[axis];
                if (d == 0f) continue;
                foreach (Collider2D mine in own)
                {
                    Vector2 min, max;
                    mine.WorldBox(out min, out max);
                    min += done;
                    max += done;
                    int other = 1 - axis;
                    foreach (Collider2D collider in LiveColliders())
                    {
                        if (collider.isTrigger || collider.attachedRigidbody == body || GetIgnoreLayerCollision(mine.gameObject.layer, collider.gameObject.layer)) continue;
                        Vector2 oMin, oMax;
                        collider.WorldBox(out oMin, out oMax);
                        if (oMin[other] >= max[other] - Skin || oMax[other] <= min[other] + Skin) continue;
                        float gap = d > 0f ? oMin[axis] - max[axis] : min[axis] - oMax[axis];
                        // Colliders that already overlap are left overlapping here. Unity's solver
                        // pushes overlapping dynamic colliders apart over the next steps.
                        if (gap < -Skin || gap >= Mathf.Abs(d)) continue;
                        d = Mathf.Sign(d) * Mathf.Max(gap, 0f);
                    }
                }
                if (d != move[axis])
                {
                    Vector2 velocity = body.velocity;
                    velocity[axis] = 0f;
                    body.velocity = velocity;
                }
                done[axis] = d;
            }
            return done;
        }

        private static void SendContacts()
        {
            List<Collider2D> colliders = LiveColliders();
            int count = colliders.Count;
            Vector2[] mins = new Vector2[count];
            Vector2[] maxs = new Vector2[count];
            Rigidbody2D[] bodies = new Rigidbody2D[count];
            for (int i = 0; i < count; i++)
            {
                colliders[i].WorldBox(out mins[i], out maxs[i]);
                Rigidbody2D body = colliders[i].attachedRigidbody;
                bodies[i] = body;
            }

            HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            HashSet<(Collider2D, Collider2D)> collisions = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (!BoxesOverlap(mins[i], maxs[i], mins[j], maxs[j], 0f)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        triggers.Add(Pair(a, b));
                    }
                    else if ((bodies[i] != null && !bodies[i].isKinematic) || (bodies[j] != null && !bodies[j].isKinematic))
                    {
                        collisions.Add(Pair(a, b));
                    }
                }
            }

            Dispatch(TriggerPairs, triggers, "OnTrigger", false);
            Dispatch(CollisionPairs, collisions, "OnCollision", true);
        }

        private static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        private static void Dispatch(HashSet<(Collider2D, Collider2D)> previous, HashSet<(Collider2D, Collider2D)> current, string prefix, bool collision)
        {
            List<(Collider2D, Collider2D)> exits = new List<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> enters = new List<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> stays = new List<(Collider2D, Collider2D)>();
            foreach ((Collider2D, Collider2D) pair in previous)
            {
                if (!current.Contains(pair)) exits.Add(pair);
            }
            foreach ((Collider2D, Collider2D) pair in current)
            {
                if (previous.Contains(pair)) stays.Add(pair);
                else enters.Add(pair);
            }
            previous.Clear();
            previous.UnionWith(current);

            foreach ((Collider2D a, Collider2D b) in exits) SendPair(a, b, prefix + "Exit2D", collision);
            foreach ((Collider2D a, Collider2D b) in enters) SendPair(a, b, prefix + "Enter2D", collision);
            foreach ((Collider2D a, Collider2D b) in stays) SendPair(a, b, prefix + "Stay2D", collision);
        }

        /// <summary>Pairs are told apart by reference, since destroyed objects compare equal to null (and so to each other).</summary>
        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider2D, Collider2D) pair)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(pair.Item1) * 31
                       + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(pair.Item2);
            }
        }

        private static void SendPair(Collider2D a, Collider2D b, string message, bool collision)
        {
            // A side that is gone (destroyed or switched off) hears nothing; the other side still hears the exit.
            if (a != null) Send(a, b, message, collision);
            if (b != null) Send(b, a, message, collision);
        }

        private static void Send(Collider2D self, Collider2D other, string message, bool collision)
        {
            if (self == null || other == null) return;
            object argument = other;
            if (collision)
            {
                Rigidbody2D selfBody = self.attachedRigidbody;
                Rigidbody2D otherBody = other.attachedRigidbody;
                Vector2 selfVelocity = selfBody != null ? selfBody.velocity : Vector2.zero;
                Vector2 otherVelocity = otherBody != null ? otherBody.velocity : Vector2.zero;
                argument = new Collision2D { other = other, velocity = otherVelocity - selfVelocity };
            }
            GameObject target = self.gameObject;
            GameObject.SendMessageToComponents(target, message, argument);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != target) GameObject.SendMessageToComponents(body.gameObject, message, argument);
        }
    }
}
