// Stand-in for the Unity engine (not the engine itself): scene loading through builders that the
// game's start registers, with the AsyncOperation that a loading bar watches; and the engine's
// analytics service, whose events are written to the output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action complete;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>Loading runs to 0.9, then waits for allowSceneActivation, as the engine does.</summary>
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        private static string active = "";

        /// <summary>Registers the code that builds a scene (the stand-in of a scene file).</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        private static void Build(string name)
        {
            if (!builders.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
            EngineLoop.UnloadScene();
            active = name;
            build();
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.complete = () => Build(name);
            loading.Add(op);
            return op;
        }

        /// <summary>Advances the loads once a frame: 0.3 a frame up to 0.9, then activation when allowed.</summary>
        internal static void AfterFrame()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    op.progress = 1f;
                    op.complete();
                }
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string name) => CustomEvent(name, null);
        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
        {
            List<string> parts = new List<string>();
            if (data != null) foreach (var kv in data) parts.Add(kv.Key + "=" + kv.Value);
            Console.WriteLine("Analytics " + name + " " + string.Join(" ", parts));
            return AnalyticsResult.Ok;
        }
    }
}
