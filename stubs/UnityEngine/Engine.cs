// Stand-in for the Unity player loop and its physics contacts: the host steps frames and quits
// here. A plain replacement, not the engine: boxes without rotation, no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();

        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Advances one frame: Start for new behaviours, Update, coroutines, then contacts.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.gameObject.destroyed);

            foreach (var behaviour in Live().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in Live().Where(b => b.started).ToList())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (var behaviour in Live().ToList())
            {
                behaviour.StepCoroutines();
            }
            Contacts();
        }

        /// <summary>
        /// Quits the running game: OnApplicationQuit, then every object is destroyed.
        /// </summary>
        public static void Quit()
        {
            foreach (var behaviour in Live().ToList())
            {
                behaviour.Send("OnApplicationQuit");
            }
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList())
            {
                root.Destroy();
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            touching.Clear();
            Time.time = 0;
        }

        private static IEnumerable<MonoBehaviour> Live() => behaviours.Where(b => b.isActiveAndEnabled);

        private static void Contacts()
        {
            var live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Here any two enabled, overlapping colliders make contact, and only enter
                    // messages are sent; Unity needs a Rigidbody on at least one of them and also
                    // sends stay and exit messages.
                    if (Overlap(live[i], live[j]))
                    {
                        now.Add((live[i], live[j]));
                    }
                }
            }
            var entered = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter", b);
                    Tell(b, "OnTriggerEnter", a);
                }
                else
                {
                    // The contact point is the midpoint of the two centres, not a point on the
                    // touching surfaces as in Unity.
                    var point = (a.transform.position + b.transform.position) / 2;
                    Tell(a, "OnCollisionEnter", new Collision(b.gameObject, point));
                    Tell(b, "OnCollisionEnter", new Collision(a.gameObject, point));
                }
            }
        }

        private static void Tell(Collider collider, string message, object value)
        {
            if (collider.enabled && collider.gameObject.activeInHierarchy)
            {
                collider.gameObject.SendMessage(message, value);
            }
        }

        private static bool Overlap(Collider a, Collider b)
        {
            // Boxes are centred on the transform and sized by size alone, ignoring rotation and
            // scale, which Unity's BoxCollider applies.
            Vector3 distance = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collision(GameObject gameObject, Vector3 point)
        {
            this.gameObject = gameObject;
            contacts = new[] { new ContactPoint { point = point } };
        }

        public GameObject gameObject { get; }

        public ContactPoint[] contacts { get; }
    }
}
