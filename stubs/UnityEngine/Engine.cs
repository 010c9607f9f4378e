// Stand-in for the Unity engine: the host API and the player loop.
//
// Host API (for the start and the tests):
//   Engine.RegisterScene(name, builder)  a builder creates a scene's objects (new GameObject, AddComponent,
//                                        SetParent) and sets names, children, array sizes and wiring only.
//   Engine.LoadScene(name)               loads a scene at once: build, fill serialized fields, Awake/OnEnable.
//   Engine.FillFields(root)              fills null serialized fields of root's components as a scene would.
//   Engine.Run(input)                    runs the player loop (~60 frames a second) until quit; typed commands,
//                                        one a line, come from input (EOF = quit).
//   Engine.Execute(line)                 runs one typed command and returns its output.
//   Engine.Step(), RunFrames(n), RunFor(seconds)   advance the loop in real time.
//   Engine.Reset()                       destroys every object and clears scenes, builders, input and time.
//   Engine.HasQuit                       true once the application has quit.
// While a builder runs, AddComponent calls no Awake; UnityEvent listeners added then are the scene's own
// (kept by Instantiate and by RemoveAllListeners, as persistent listeners are).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        const float FrameSeconds = 1f / 60f;
        const float FixedStep = 0.02f;
        const float MaxDelta = 0.3333f;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly List<AsyncOperation> pendingUnloads = new List<AsyncOperation>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrameReal;
        static float fixedTime;
        static bool quitRequested;

        public static bool HasQuit { get; private set; }

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        public static void LoadScene(string name)
        {
            Build(name);
        }

        internal static float RealTime { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void RequestQuit() { quitRequested = true; }

        /// Runs one frame, first waiting so that frames come about 60 a second.
        public static void Step()
        {
            if (HasQuit) return;
            double wait = lastFrameReal + FrameSeconds - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            Frame();
            if (quitRequested) QuitNow();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !HasQuit; i++) Step();
        }

        public static void RunFor(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do Step(); while (!HasQuit && clock.Elapsed.TotalSeconds < end);
        }

        /// The player loop: one typed command at most per frame, until quit.
        public static void Run(TextReader input)
        {
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.Add(null);
            });
            reader.IsBackground = true;
            reader.Start();
            while (!HasQuit)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    if (line == null) { Quit(); break; }
                    string output = Execute(line);
                    if (!string.IsNullOrEmpty(output)) { Console.WriteLine(output); Console.Out.Flush(); }
                }
                if (!HasQuit) Step();
            }
        }

        static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float real = (float)Math.Min(now - lastFrameReal, MaxDelta);
            if (lastFrameReal == 0) real = FrameSeconds;
            lastFrameReal = now;
            Time.BeginFrame(real);
            Input.BeginFrame();

            foreach (var load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                Build(load.Key);
                load.Value.m_Progress = 1f;
                load.Value.done = true;
            }

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.enabledCalled && mb.Alive) { mb.started = true; Messages.Send(mb, "Start"); }

            while (fixedTime + FixedStep <= Time.time)
            {
                fixedTime += FixedStep;
                Time.inFixedStep = true;
                Send("FixedUpdate");
                Time.inFixedStep = false;
            }
            Send("Update");
            Invokes.Run();
            Coroutines.Run(false);
            LeanTween.Update();
            Send("LateUpdate");
            Coroutines.Run(true);
            ProcessDestroys();
            foreach (AsyncOperation op in pendingUnloads) { op.m_Progress = 1f; op.done = true; }
            pendingUnloads.Clear();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabledCalled && mb.Alive) Messages.Send(mb, message);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in allComponents)
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed) list.Add(mb);
            }
            return list;
        }

        /// Application.Quit semantics: OnApplicationQuit on every component, then every object is destroyed.
        static void QuitNow()
        {
            if (HasQuit) return;
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awoken && mb.Alive) Messages.Send(mb, "OnApplicationQuit");
            DestroyAll();
            HasQuit = true;
        }

        static void Quit()
        {
            quitRequested = true;
            QuitNow();
        }

        static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) QueueDestroy(go);
            ProcessDestroys();
        }

        public static void Reset()
        {
            DestroyAll();
            objects.Clear();
            allComponents.Clear();
            scenes.Clear();
            dontDestroy = new SceneData("DontDestroyOnLoad") { loaded = true };
            defaultScene = null;
            builders.Clear();
            pendingLoads.Clear();
            pendingUnloads.Clear();
            destroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            LeanTween.Clear();
            Input.Clear();
            Time.Clear();
            EventSystems.EventSystem.Clear();
            PlayerPrefs.Clear();
            fixedTime = 0;
            lastFrameReal = 0;
            quitRequested = false;
            HasQuit = false;
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
            Console.Out.Flush();
        }
    }
}
