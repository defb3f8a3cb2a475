// Stand-in for Unity's 2D physics: circle colliders, overlap and ray queries by layer mask, OnTriggerEnter2D for new overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> s_All = new List<Collider2D>();

        public float radius = 0.5f;
        public bool isTrigger;

        public Collider2D()
        {
            s_All.Add(this);
        }

        internal Vector2 center => transform.position;

        public Bounds bounds => new Bounds(center, new Vector3(radius * 2, radius * 2, 0));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        static List<(Collider2D, Collider2D)> s_Touching = new List<(Collider2D, Collider2D)>();

        // Включённые коллайдеры на активных объектах, чей слой входит в маску, в порядке создания
        static List<Collider2D> Live(int layerMask)
        {
            Collider2D.s_All.RemoveAll(c => c == null);
            return Collider2D.s_All.FindAll(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return Live(layerMask).FindAll(c => Vector2.Distance(c.center, point) <= c.radius + radius).ToArray();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Live(layerMask))
            {
                Vector2 m = origin - c.center;
                float b = m.x * d.x + m.y * d.y;
                float k = m.sqrMagnitude - c.radius * c.radius;
                float t;
                if (k <= 0)
                {
                    t = 0;
                }
                else if (b > 0 || b * b - k < 0)
                {
                    continue;
                }
                else
                {
                    t = -b - Mathf.Sqrt(b * b - k);
                }
                if (t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            int count = System.Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        // Вызывается движком раз в кадр: OnTriggerEnter2D обеим сторонам каждой новой пары, где есть триггер
        public static void Step()
        {
            List<Collider2D> live = Live(-1);
            List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i];
                    Collider2D b = live[j];
                    // Pairs here need no Rigidbody2D, while Unity sends trigger messages only when
                    // one of the two colliders has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && Vector2.Distance(a.center, b.center) <= a.radius + b.radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            List<(Collider2D, Collider2D)> before = s_Touching;
            s_Touching = touching;
            // A pair that stops touching just drops out of the list, while Unity would also send
            // OnTriggerStay2D and OnTriggerExit2D, which never happen here.
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!before.Contains((a, b)))
                {
                    Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
        }

        public static void ResetStandIn()
        {
            s_Touching.Clear();
            Collider2D.s_All.RemoveAll(c => c == null);
        }
    }
}
