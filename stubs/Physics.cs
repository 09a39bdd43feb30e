// Stand-in for Unity's 2D physics, not Unity's code: bodies under gravity that solid boxes stop,
// trigger enter and exit messages, and overlap circles on layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // The first collider on the mask's layers within radius of the point, else null.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // Only box colliders are tested here, at unscaled size; Unity's OverlapCircle checks
            // every collider shape, scaled by its transform.
            foreach (BoxCollider2D box in Host.Active<BoxCollider2D>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                Vector3 centre = box.transform.position;
                float dx = Math.Max(Math.Abs(point.x - centre.x) - box.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - centre.y) - box.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius) return box;
            }
            return null;
        }

        // Each body falls, moves by its velocity and is pushed out of the solid boxes it entered,
        // axis by axis; then trigger enter and exit go to the scripts on both objects.
        internal static void Step(float dt)
        {
            List<BoxCollider2D> boxes = Host.Active<BoxCollider2D>().ToList();
            foreach (Rigidbody2D body in Host.Active<Rigidbody2D>().ToList())
            {
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                // Gravity is fixed here, while Unity reads Physics2D.gravity, whose default is
                // this same value.
                body.velocity.y += -9.81f * body.gravityScale * dt;
                Move(body, own, boxes, true, body.velocity.x * dt);
                Move(body, own, boxes, false, body.velocity.y * dt);
                foreach (BoxCollider2D other in boxes.Where(b => own != null && b != own && (b.isTrigger || own.isTrigger)))
                {
                    bool touching = Overlap(own, other);
                    if (touching ? contacts.Add((own, other)) : contacts.Remove((own, other)))
                    {
                        string message = touching ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                        Host.Send(own.gameObject, message, other);
                        Host.Send(other.gameObject, message, own);
                    }
                }
            }
        }

        static void Move(Rigidbody2D body, BoxCollider2D own, List<BoxCollider2D> boxes, bool horizontal, float delta)
        {
            Transform t = body.transform;
            t.position = horizontal ? new Vector3(t.position.x + delta, t.position.y, t.position.z) : new Vector3(t.position.x, t.position.y + delta, t.position.z);
            // Solid contacts only push bodies apart here; unlike Unity, no OnCollisionEnter2D or
            // exit messages are sent.
            foreach (BoxCollider2D box in boxes.Where(b => own != null && !own.isTrigger && b != own && !b.isTrigger && Overlap(own, b)))
            {
                Vector3 p = t.position;
                Vector3 q = box.transform.position;
                if (horizontal)
                {
                    float reach = (own.size.x + box.size.x) / 2;
                    t.position = new Vector3(p.x < q.x ? q.x - reach : q.x + reach, p.y, p.z);
                    body.velocity.x = 0;
                }
                else
                {
                    float reach = (own.size.y + box.size.y) / 2;
                    t.position = new Vector3(p.x, p.y < q.y ? q.y - reach : q.y + reach, p.z);
                    body.velocity.y = 0;
                }
            }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 p = a.transform.position;
            Vector3 q = b.transform.position;
            return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 - 1e-4f && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2 - 1e-4f;
        }
    }
}
