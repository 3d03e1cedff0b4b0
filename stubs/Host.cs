// Stand-in for the Unity engine's player loop, the stand-in's own and not a Unity API: it loads a
// scene's objects, calls Awake and Start on their scripts, and advances game time frame by frame,
// running InvokeRepeating calls as they fall due.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.125f;

        public static float time { get; private set; }

        static readonly HashSet<GameObject> scene = new HashSet<GameObject>();
        static readonly Queue<MonoBehaviour> starts = new Queue<MonoBehaviour>();
        static readonly List<Repeating> repeats = new List<Repeating>();

        class Repeating
        {
            public MonoBehaviour script;
            public MethodInfo method;
            public float next;
            public float rate;
        }

        /// <summary>
        /// Replaces the scene with these objects: Awake on each in the given order, then Start on
        /// each. Objects built outside the scene are prefabs, which get neither.
        /// </summary>
        public static void Load(params GameObject[] objects)
        {
            scene.Clear();
            starts.Clear();
            repeats.Clear();
            foreach (GameObject gameObject in objects)
            {
                Wake(gameObject);
            }
            RunStarts();
        }

        /// <summary>
        /// Runs frames for this many seconds of game time: each runs the pending Starts, then the
        /// invokes that are due, then moves time on by frameTime.
        /// </summary>
        public static void Run(float seconds)
        {
            float end = time + seconds;
            while (time < end)
            {
                RunStarts();
                foreach (Repeating repeat in repeats.ToArray())
                {
                    while (repeat.next <= time && Live(repeat.script.gameObject))
                    {
                        repeat.method.Invoke(repeat.script, BindingFlags.DoNotWrapExceptions, null, null, null);
                        repeat.next += repeat.rate;
                    }
                }
                repeats.RemoveAll(repeat => !Live(repeat.script.gameObject));
                time += frameTime;
            }
        }

        /// <summary>
        /// How many objects in the scene carry a T.
        /// </summary>
        public static int Count<T>()
        {
            int count = 0;
            foreach (GameObject gameObject in scene)
            {
                if (gameObject.GetComponent<T>() != null)
                {
                    count++;
                }
            }
            return count;
        }

        internal static bool Live(GameObject gameObject)
        {
            return scene.Contains(gameObject);
        }

        internal static void Wake(GameObject gameObject)
        {
            scene.Add(gameObject);
            // Children that an Awake here adds are woken where they were made.
            Transform[] children = gameObject.transform.children.ToArray();
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour script)
                {
                    Call(script, "Awake");
                    starts.Enqueue(script);
                }
            }
            foreach (Transform child in children)
            {
                Wake(child.gameObject);
            }
        }

        internal static void End(GameObject gameObject)
        {
            scene.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                End(child.gameObject);
            }
        }

        internal static void Repeat(MonoBehaviour script, string methodName, float delay, float rate)
        {
            repeats.Add(new Repeating { script = script, method = Method(script, methodName), next = time + delay, rate = rate });
        }

        static void RunStarts()
        {
            while (starts.Count > 0)
            {
                MonoBehaviour script = starts.Dequeue();
                if (Live(script.gameObject))
                {
                    Call(script, "Start");
                }
            }
        }

        static void Call(MonoBehaviour script, string methodName)
        {
            Method(script, methodName)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static MethodInfo Method(MonoBehaviour script, string methodName)
        {
            return script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
