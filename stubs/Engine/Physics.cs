// Stand-in for Unity's physics: layers, sphere and box colliders, the Rigidbody's position, ray
// casts, and contacts. Each frame, touching colliders (at least one under a Rigidbody) get
// OnCollisionEnter/Stay/Exit, or OnTriggerEnter/Stay/Exit when one is a trigger. Bodies are not
// moved or pushed apart here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>Unity's built-in layers and the layers the game's project settings name.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Floor", "Boss", "HideInPreviewCamera" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        /// <summary>Points from the other collider towards this one.</summary>
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }

    /// <summary>What a collider is told of the other collider it touches.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public partial class Rigidbody : Component
    {
        /// <summary>
        /// This reads and writes the transform at once, whereas setting Unity's Rigidbody.position
        /// moves the transform only after the next physics step.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    public abstract partial class Collider : Component
    {
        /// <summary>A collider starts the contact pass of the frame loop.</summary>
        protected Collider() { Physics.Start(); }
        [SerializeField] bool colliderEnabled = true;
        [SerializeField] bool trigger;
        public bool enabled { get { return colliderEnabled; } set { colliderEnabled = value; } }
        public bool isTrigger { get { return trigger; } set { trigger = value; } }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal abstract Vector3 WorldCenter { get; }
        /// <summary>The point of this collider nearest to position (position itself when inside).</summary>
        public abstract Vector3 ClosestPoint(Vector3 position);
        internal abstract bool Intersect(Ray ray, out float distance, out Vector3 normal);
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField] Vector3 sphereCenter;
        [SerializeField] float sphereRadius = 0.5f;
        internal override Vector3 WorldCenter => transform.TransformPoint(sphereCenter);
        float WorldRadius { get { Vector3 s = transform.lossyScale; return sphereRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 d = position - WorldCenter;
            return d.magnitude <= WorldRadius ? position : WorldCenter + d.normalized * WorldRadius;
        }
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - c;
            distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
            // A ray that starts inside the sphere hits it here at distance 0, whereas Unity's
            // Raycast does not report a collider that contains the ray's origin.
            if (distance < 0) distance = 0;
            normal = (ray.GetPoint(distance) - WorldCenter).normalized;
            return disc >= 0 && -b + Mathf.Sqrt(Mathf.Max(disc, 0)) >= 0;
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] Vector3 boxCenter;
        [SerializeField] Vector3 boxSize = Vector3.one;
        public Vector3 size { get { return boxSize; } set { boxSize = value; } }
        internal override Vector3 WorldCenter => transform.TransformPoint(boxCenter);
        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position), min = boxCenter - boxSize / 2, max = boxCenter + boxSize / 2;
            return transform.TransformPoint(new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z)));
        }
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            // The ray in the box's scaled local space keeps the world distance as its parameter.
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = boxCenter - boxSize / 2, max = boxCenter + boxSize / 2;
            float near = 0, far = float.MaxValue;
            int axis = -1;
            normal = Vector3.zero;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; axis = i; }
                far = Mathf.Min(far, t2);
                if (near > far) return false;
            }
            distance = near;
            Vector3 n = Vector3.zero;
            if (axis >= 0) n[axis] = d[axis] > 0 ? -1 : 1;
            // When the ray starts inside the box, no axis is chosen, so the hit is at distance 0
            // and faces back along the ray; Unity would not report this collider.
            normal = axis >= 0 ? transform.TransformDirection(n) : -ray.direction;
            return true;
        }
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics()
        {
            EngineLoop.OnUpdate += Step;
            EngineLoop.OnReset += () => touching = new HashSet<(Collider, Collider)>();
        }

        internal static void Start() { }

        static List<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Intersect(ray, out float d, out Vector3 n) || d > maxDistance || (found && d >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
                found = true;
            }
            return found;
        }

        /// <summary>Finds the colliders that touch and tells both sides whether contact began, goes on or ended.</summary>
        static void Step()
        {
            List<Collider> all = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Only the presence of a Rigidbody is checked here, whereas Unity also needs a
                    // non-kinematic body on one side before it sends collision messages.
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (Touch(a, b)) now.Add((a, b));
                }
            foreach (var pair in now) Tell(pair.Item1, pair.Item2, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching) if (!now.Contains(pair) && pair.Item1 && pair.Item2) Tell(pair.Item1, pair.Item2, "Exit");
            touching = now;
        }

        static bool Touch(Collider a, Collider b)
        {
            if (b is SphereCollider && !(a is SphereCollider)) { Collider t = a; a = b; b = t; }
            Vector3 p = b.ClosestPoint(a.WorldCenter);
            return (a.ClosestPoint(p) - p).sqrMagnitude < 1e-6f;
        }

        static void Tell(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, b, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)b : Describe(a, b));
            Send(b, a, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)a : Describe(b, a));
        }

        static Collision Describe(Collider self, Collider other)
        {
            // The contact is the point of the box (or of either sphere) nearest the other's centre.
            Collider box = other is SphereCollider ? self : other, round = box == self ? other : self;
            Vector3 p = box.ClosestPoint(round.WorldCenter);
            Vector3 n = self == round ? round.WorldCenter - p : p - round.WorldCenter;
            if (n.sqrMagnitude < 1e-10f) n = self.WorldCenter - other.WorldCenter;
            n = n.normalized;
            // Each Collision here carries a single contact point, whereas Unity may report
            // several.
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = p, normal = n, thisCollider = self, otherCollider = other } } };
        }

        static void Send(Collider self, Collider other, string message, object arg)
        {
            var receivers = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
            foreach (GameObject go in receivers)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled) EngineLoop.Message(mb, message, arg);
        }
    }
}
