// Stand-in for the game engine, not the engine itself: the frame, time, input, randomness and scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What drives the stand-in: the scene's objects and the frame step.
    public static class Engine
    {
        public const float step = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static int levelFrames;
        static int frames;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static double clock => frames * (double)step;

        internal static List<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        // Takes an object and its children out of the scene: a prefab waits to be cloned.
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            foreach (var t in g.transform.children)
                Prefab(t.gameObject);
            return g;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / step); n > 0; n--)
                Step();
        }

        // One frame: bodies move, triggers fire, new behaviours start, all update, due destroys happen.
        public static void Step()
        {
            frames++;
            levelFrames++;
            Input.NextFrame();
            var live = Live();
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()))
                body.transform.position += body.velocity * step;
            Triggers(live.SelectMany(g => g.components.OfType<Collider2D>()).ToList());
            var behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (b && b.enabled && started.Add(b))
                    Send(b, "Start");
            foreach (var b in behaviours)
                if (b && b.enabled && started.Contains(b))
                    Send(b, "Update");
            foreach (var g in objects.ToList())
            {
                if (g.destroyAt <= clock)
                    Kill(g);
                foreach (var c in g.components.Where(c => c.destroyAt <= clock).ToList())
                {
                    c.destroyed = true;
                    g.components.Remove(c);
                }
            }
        }

        // Colliders that begin to overlap tell every behaviour of both objects.
        static void Triggers(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    // Any two overlapping circles fire here, with no Rigidbody2D or trigger
                    // collider needed, unlike Unity, which requires both.
                    if (now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Enter(a.gameObject, b);
                        Enter(b.gameObject, a);
                    }
                }
            touching = now;
        }

        static void Enter(GameObject g, Collider2D other)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                Send(m, "OnTriggerEnter2D", other);
        }

        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Kill(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (var t in g.transform.children.ToList())
                Kill(t.gameObject);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame adds a fixed 0.02 seconds, counted from the last LoadScene, unlike Unity,
        /// where frame lengths follow real time.
        /// </summary>
        public static float timeSinceLevelLoad => Engine.levelFrames * Engine.step;
    }

    public enum KeyCode
    {
        Space, UpArrow, DownArrow, LeftArrow, RightArrow, W, Mouse0
    }

    // The start and the tests set what is pressed with Hold, Release and mousePosition.
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), fresh = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // True only in the frame in which the key went down.
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(KeyCode.Mouse0 + button);
        }

        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
                fresh.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(fresh);
            fresh.Clear();
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Ranges over [0, 1) and never gives 1, unlike Unity's value, which can return 1.
        /// </summary>
        public static float value => (float)random.NextDouble();

        // The max is left out.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The scenes in build order, each with what builds its objects; the start sets them.
        public static (string name, Action build)[] scenes = new (string, Action)[0];
        static int active;

        public static Scene GetActiveScene()
        {
            return new Scene { name = scenes[active].name };
        }

        public static void LoadScene(string name)
        {
            LoadScene(Array.FindIndex(scenes, s => s.name == name));
        }

        // Destroys every object not kept, then builds the new scene.
        public static void LoadScene(int index)
        {
            // The new scene is built inside this call, unlike Unity, which finishes loading in the
            // next frame. Code after the call here already sees the new objects.
            foreach (var g in Engine.objects.Where(g => !g.kept && g.transform.parent == null).ToList())
                Engine.Kill(g);
            Engine.levelFrames = 0;
            active = index;
            scenes[index].build();
        }
    }
}
