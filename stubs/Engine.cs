// A plain stand-in for the Unity engine: the frame loop, Invoke, time, input, the log and scene loading.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Host side: what the engine's player does, run by the start and the tests.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double at, long order, MonoBehaviour script, string method)> invokes = new List<(double, long, MonoBehaviour, string)>();
        static double time;
        static long order;

        public static IEnumerable<GameObject> Objects => objects;

        // Starts afresh: no objects, no pending calls, no input, time zero.
        public static void Reset()
        {
            foreach (var obj in objects.ToList()) obj.Destroy();
            invokes.Clear();
            Physics.touching.Clear();
            Input.Clear();
            time = 0;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)System.Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // One frame: a fixed step (scripts, then physics), then due Invokes, then Update.
        public static void Frame()
        {
            Input.NextFrame();
            time += Time.fixedDeltaTime;
            Pass("FixedUpdate");
            Physics.Step();
            while (true)
            {
                var due = invokes.Where(i => i.at <= time + 1e-6).OrderBy(i => i.at).ThenBy(i => i.order).FirstOrDefault();
                if (due.script is null) break;
                invokes.Remove(due);
                if (!due.script.destroyed) Call(due.script, due.method);
            }
            Pass("Update");
        }

        internal static void Schedule(MonoBehaviour script, string method, float delay) =>
            invokes.Add((time + delay, order++, script, method));

        internal static bool Live(Component c) => !c.destroyed && c.gameObject.active;

        static void Pass(string method)
        {
            foreach (var script in Active<MonoBehaviour>())
                if (!script.started && Live(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (var script in Active<MonoBehaviour>())
                if (Live(script)) Call(script, method);
        }

        // The components of that type on active objects, as they stand now.
        internal static List<T> Active<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

        // Scripts' messages are found by name, private ones included; an exception is logged, as the engine does.
        internal static void Call(Component script, string method, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        // Host side: an axis keeps its value; a pressed button is down for the next frame only.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(string buttonName) => pressed.Add(buttonName);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }

        internal static void Clear()
        {
            axes.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, System.Action build)> scenes = new Dictionary<int, (string, System.Action)>();
        static int active;

        // Host side: a scene is built in code under its name and build index.
        public static void Register(string name, int buildIndex, System.Action build) => scenes[buildIndex] = (name, build);

        public static void LoadScene(string sceneName) => LoadScene(scenes.Single(s => s.Value.name == sceneName).Key);

        public static void LoadScene(int sceneBuildIndex)
        {
            var build = scenes[sceneBuildIndex].build;
            foreach (var obj in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList()) obj.Destroy();
            active = sceneBuildIndex;
            build();
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
