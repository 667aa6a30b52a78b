// Stand-in for Unity's physics (Physics, Rigidbody, Collider, BoxCollider, Collision), kept
// plain: bodies fall under gravity and spin, and come to rest on the top of the boxes they fall
// onto. Nothing else collides.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A box of the given size, scaled by its transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents
        {
            get { Vector3 s = transform.localScale; return new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f; }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1;
        public Vector3 centerOfMass;
        [NonSerialized] internal Collider contact;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>A torque applied over one physics step.</summary>
        public void AddTorque(float x, float y, float z)
        {
            // The torque is divided by mass alone; Unity divides it by the body's inertia tensor,
            // so there the shape and centerOfMass change the spin but here they do not.
            angularVelocity += new Vector3(x, y, z) * (Host.FrameTime / mass);
        }

        // Bodies here never sleep, so there is nothing to wake.
        public void WakeUp() { }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static void Step(float deltaTime)
        {
            var live = Host.LiveComponents().ToList();
            var boxes = live.OfType<BoxCollider>().Where(b => !b.isTrigger).ToList();
            foreach (Rigidbody body in live.OfType<Rigidbody>())
            {
                if (body.isKinematic || body.Dead)
                    continue;
                BoxCollider own = body.GetComponent<BoxCollider>();
                float half = own != null ? own.HalfExtents.y : 0;
                Vector3 p = body.position;
                float oldBottom = p.y - half;
                body.velocity += gravity * deltaTime;
                p += body.velocity * deltaTime;
                Vector3 spin = body.angularVelocity * (deltaTime * Mathf.Rad2Deg);
                body.transform.rotation = Quaternion.AngleAxis(spin.magnitude, spin) * body.transform.rotation;

                Collider hit = null;
                foreach (BoxCollider box in boxes)
                {
                    if (box.gameObject == body.gameObject || box.Dead)
                        continue;
                    Vector3 c = box.transform.position, e = box.HalfExtents;
                    float top = c.y + e.y;
                    if (oldBottom >= top - 1e-4f && p.y - half <= top && Mathf.Abs(p.x - c.x) <= e.x && Mathf.Abs(p.z - c.z) <= e.z)
                    {
                        hit = box;
                        p.y = top + half;
                        body.velocity = Vector3.zero;
                        body.angularVelocity = Vector3.zero;
                        break;
                    }
                }
                body.position = p;
                Collider last = body.contact;
                body.contact = hit;
                if (hit != null && hit != last)
                    body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit });
            }
        }
    }
}
