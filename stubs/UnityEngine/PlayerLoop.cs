// Stands in for the engine's scripting API (UnityEngine): the player loop that runs frames, and a
// box-and-gravity physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly RenderTexture screen = new RenderTexture();
        static float time;
        public static int frame { get; private set; }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy);
        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        public static void RunFrame()
        {
            foreach (var b in Behaviours()) b.Wake();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // Physics steps once per frame here, with the frame's deltaTime; Unity steps on its
            // fixed timestep, which can run zero or several times in a frame.
            Physics2D.Step();
            foreach (var b in Behaviours())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call("Update");
            foreach (var b in objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>())
                b.routines.RemoveAll(r => !b.gameObject.activeInHierarchy || !r.MoveNext());
            // Every live behaviour gets OnRenderImage here; Unity sends it only to scripts on a
            // camera.
            foreach (var b in Behaviours()) b.Call("OnRenderImage", screen, screen);
            foreach (var d in doomed.Where(d => d.due <= time + 0.001f).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            Input.pressed.Clear();
            time += Time.deltaTime;
            frame++;
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, time + delay));

        static void Kill(Object obj)
        {
            // No OnDestroy is sent here, unlike Unity.
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (obj is GameObject g)
            {
                objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
                foreach (var k in g.components) k.destroyed = true;
                foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
            }
        }

        // Leaves the scene: every object is destroyed, and nothing of it stays in the loop.
        public static void Clear()
        {
            objects.ToList().ForEach(Kill);
            doomed.Clear();
            Physics2D.touching.Clear();
            Input.axes.Clear();
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // A box as x min, y min, x max, y max.
        static float[] Box(BoxCollider2D c)
        {
            var p = c.transform.position;
            return new[] { p.x - c.size.x / 2, p.y - c.size.y / 2, p.x + c.size.x / 2, p.y + c.size.y / 2 };
        }

        // How far apart two boxes lie along an axis; below 0 where they overlap on it.
        static float Gap(float[] a, float[] b, int axis) => Math.Max(a[axis] - b[axis + 2], b[axis] - a[axis + 2]);

        static List<BoxCollider2D> Colliders() => PlayerLoop.Live().SelectMany(g => g.components).OfType<BoxCollider2D>().ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c =>
        {
            var b = Box(c);
            float dx = Math.Max(Math.Max(b[0] - point.x, point.x - b[2]), 0), dy = Math.Max(Math.Max(b[1] - point.y, point.y - b[3]), 0);
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();

        internal static void Step()
        {
            var cols = Colliders();
            foreach (var rb in PlayerLoop.Live().SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity.y -= 9.81f * rb.gravityScale * Time.deltaTime;
                Move(rb, 0, cols);
                Move(rb, 1, cols);
            }
            var boxes = cols.Select(Box).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (cols[i].gameObject != cols[j].gameObject && Gap(boxes[i], boxes[j], 0) <= 0.01f && Gap(boxes[i], boxes[j], 1) <= 0.01f)
                        now.Add((cols[i], cols[j]));
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            // Trigger pairs that come apart send nothing here, unlike Unity, which sends
            // OnTriggerExit2D.
            foreach (var (a, b) in touching.Except(now).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger).ToList())
            {
                Send(a.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
                Send(b.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = a.gameObject });
            }
            touching = now;
        }

        // Moves a body along one axis; a solid Dynamic body stops where it meets a solid box it was
        // clear of, and loses its speed along that axis.
        static void Move(Rigidbody2D rb, int axis, List<BoxCollider2D> cols)
        {
            float d = (axis == 0 ? rb.velocity.x : rb.velocity.y) * Time.deltaTime;
            if (d == 0) return;
            var me = rb.GetComponent<BoxCollider2D>();
            if (rb.bodyType == RigidbodyType2D.Dynamic && me && !me.isTrigger)
            {
                var a = Box(me);
                foreach (var other in cols.Where(o => !o.isTrigger && o.gameObject != rb.gameObject))
                {
                    var b = Box(other);
                    float gap = d > 0 ? b[axis] - a[axis + 2] : a[axis] - b[axis + 2];
                    if (Gap(a, b, 1 - axis) < -0.0001f && gap > -0.0001f && gap < Math.Abs(d))
                    {
                        d = Math.Sign(d) * Math.Max(gap, 0);
                        if (axis == 0) rb.velocity.x = 0; else rb.velocity.y = 0;
                    }
                }
            }
            var p = rb.transform.position;
            rb.transform.position = axis == 0 ? new Vector3(p.x + d, p.y, p.z) : new Vector3(p.x, p.y + d, p.z);
        }

        static void Send(GameObject g, string message, object arg)
        {
            if (g.activeInHierarchy)
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) b.Call(message, arg);
        }
    }
}
