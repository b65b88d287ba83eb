// Stand-in for the Unity engine: plain physics with no solver. Bodies move by their velocities;
// overlapping spheres and boxes report trigger and collision messages; rays hit spheres and boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second about the vector's axis.</summary>
        public Vector3 angularVelocity;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// There is no mass, so both modes act as on a body of mass 1, while Unity divides the
        /// change by the Rigidbody's mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;

        /// <summary>
        /// The position is ignored and no torque results, while Unity's AddForceAtPosition also
        /// changes angular velocity when the point is off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
    }

    public class Collider : Component
    {
        static int count;
        internal readonly int id = ++count;

        public bool enabled = true;
        public bool isTrigger;

        internal bool Live => enabled && !destroyed && gameObject.live && gameObject.activeInHierarchy;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    /// <summary>A box of size about its transform's position, turned and scaled with it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfSize
        {
            get { var s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>Each name gets a fixed number, from 8 up in the order they are first asked.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new number here, starting at 8, while Unity returns -1 for a
            // layer that is not defined.
            if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = 7 + layers.Count;
            return layer;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static readonly Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        internal static void Simulate(float dt)
        {
            // Bodies only move by their velocities here: no gravity, drag or collision response,
            // unlike a Unity Rigidbody, which falls under gravity by default.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * dt;
                float speed = body.angularVelocity.magnitude;
                if (speed > 0) body.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, body.angularVelocity) * body.rotation;
            }

            // Any two colliders can report to each other, with or without a Rigidbody, while Unity
            // sends these messages only when at least one of the pair has a Rigidbody.
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Live || !b.Live) continue;
                    if (ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    if (!Overlap(a, b, out var contact)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (touching.ContainsKey(key)) continue;
                    touching[key] = (a, b);
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { contact } });
                        contact.normal = -contact.normal;
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { contact } });
                    }
                }

            // Only OnTriggerExit is sent when a pair separates. There is no OnCollisionExit and no
            // Stay message of either kind, which Unity sends.
            foreach (var pair in touching.Where(p => !now.Contains(p.Key)).ToArray())
            {
                touching.Remove(pair.Key);
                var (a, b) = pair.Value;
                if (a.Live && b.Live && (a.isTrigger || b.isTrigger))
                {
                    a.gameObject.SendMessage("OnTriggerExit", b);
                    b.gameObject.SendMessage("OnTriggerExit", a);
                }
            }
        }

        static bool Overlap(Collider a, Collider b, out ContactPoint contact)
        {
            contact = default;
            if (a is BoxCollider && b is SphereCollider) (a, b) = (b, a);
            // Two boxes never overlap in this stub, while Unity detects box against box.
            if (!(a is SphereCollider sphere)) return false;
            Vector3 centre = sphere.transform.position;
            Vector3 closest;
            if (b is SphereCollider other)
            {
                Vector3 toOther = other.transform.position - centre;
                if (toOther.magnitude > sphere.WorldRadius + other.WorldRadius) return false;
                closest = centre + toOther.normalized * sphere.WorldRadius;
            }
            else
            {
                var box = (BoxCollider)b;
                Quaternion turn = box.transform.rotation;
                Vector3 local = Quaternion.Inverse(turn) * (centre - box.transform.position), half = box.HalfSize;
                local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
                closest = box.transform.position + turn * local;
                if ((closest - centre).magnitude > sphere.WorldRadius) return false;
            }
            contact = new ContactPoint { point = closest, normal = (centre - closest).normalized };
            return true;
        }

        /// <summary>The nearest sphere or box collider in the layers of layerMask that the ray enters within maxDistance; a ray starting inside a collider doesn't hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = c is SphereCollider s ? HitSphere(ray, s) : c is BoxCollider b ? HitBox(ray, b) : -1f;
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = c };
            }
            return hitInfo.collider != null;
        }

        static float HitSphere(Ray ray, SphereCollider s)
        {
            Vector3 fromCentre = ray.origin - s.transform.position;
            float r = s.WorldRadius, b = Vector3.Dot(fromCentre, ray.direction), c = Vector3.Dot(fromCentre, fromCentre) - r * r;
            float disc = b * b - c;
            if (c <= 0 || disc < 0) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }

        static float HitBox(Ray ray, BoxCollider box)
        {
            Quaternion inverse = Quaternion.Inverse(box.transform.rotation);
            Vector3 o = inverse * (ray.origin - box.transform.position), d = inverse * ray.direction, h = box.HalfSize;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1f;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || near < 0 ? -1f : near;
        }
    }
}
