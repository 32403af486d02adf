// A plain stand-in for the Unity engine: the frame, time, input, scenes and logging.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Repeat
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static List<Repeat> invokes = new List<Repeat>();

        public static void Step(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            for (List<MonoBehaviour> due; (due = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
            {
                foreach (var b in due)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            // FixedUpdate runs exactly once per Step with the whole deltaTime in this stub, unlike
            // Unity, which runs it on a fixed timestep zero or more times per frame.
            Call("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Call("Update");
            invokes.RemoveAll(r => r.target.destroyed);
            foreach (var r in invokes.Where(r => r.due <= Time.time).ToList())
            {
                r.due += r.rate;
                r.target.Send(r.method);
            }
            var dead = destroys.Where(d => d.due <= Time.time).ToList();
            destroys.RemoveAll(d => d.due <= Time.time);
            dead.ForEach(d => d.obj.Kill());
            Input.buttonsDown.Clear();
            Input.keysDown.Clear();
            SceneManagement.SceneManager.Load();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        static void Call(string method)
        {
            foreach (var b in Behaviours().Where(b => b.started))
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.Send(method);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        R,
    }

    public static class Input
    {
        public static HashSet<string> buttonsDown = new HashSet<string>();
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// An axis name missing from axes reads as 0 in this stub, unlike Unity, which throws for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float value => (float)random.NextDouble();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static string active;
        static string next;

        public static void LoadScene(string sceneName)
        {
            next = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        internal static void Load()
        {
            if (next == null)
            {
                return;
            }
            Engine.objects.ToList().ForEach(g => g.Kill());
            Engine.destroys.Clear();
            Engine.invokes.Clear();
            Physics.contacts.Clear();
            active = next;
            next = null;
            // An unregistered scene name throws KeyNotFoundException in this stub, unlike Unity,
            // which logs an error and loads nothing.
            scenes[active]();
        }
    }
}
