// Stand-in for the Unity engine: yield instructions, Coroutine, AsyncOperation, and the
// scheduler that runs coroutines and invokes from the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unity's WaitForSecondsRealtime is a CustomYieldInstruction with keepWaiting and waitTime;
    /// here it is a plain yield instruction that the scheduler times itself through resumeAt.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>
    /// Resumes in the scheduler's end-of-frame pass after LateUpdate, where no rendering comes
    /// first as it does in Unity.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// A yield instruction that waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float m_Progress;
        public bool isDone { get { return done; } }
        public float progress { get { return m_Progress; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Coroutine child;          // started by yielding an IEnumerator; stops with this one
        internal object wait;
        internal int readyFrame;
        internal float resumeAt;
        internal bool endOfFrame;
    }

    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running = new List<Coroutine>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && co.routine == routine) Stop(co);
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            if (co.child != null) Stop(co.child);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner) Stop(co);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); co.done = true; return; }
            if (co.done) return;
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.wait = y;
            co.child = null;
            co.endOfFrame = y is WaitForEndOfFrame;
            co.readyFrame = Time.frameCount + 1;
            if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForSecondsRealtime) co.resumeAt = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).seconds;
            else if (y is IEnumerator && !(y is CustomYieldInstruction))
            {
                co.child = Start(co.owner, (IEnumerator)y);
                co.wait = co.child;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.endOfFrame != endOfFrame) return false;
            if (endOfFrame) return true;
            object y = co.wait;
            if (y is Coroutine) return ((Coroutine)y).done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            if (Time.frameCount < co.readyFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.resumeAt;
            return true;
        }

        /// Resumes every coroutine whose wait is over (the end-of-frame ones when endOfFrame).
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.Alive) { Stop(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            running.RemoveAll(c => c.done);
        }
    }

    /// Invoke and InvokeRepeating: called by method name; they go on while the object is inactive
    /// and end when it is destroyed.
    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float at; public float repeat; public bool cancelled; }

        static List<Entry> entries = new List<Entry>();

        internal static void Clear() { entries = new List<Entry>(); }

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in entries)
                if (e.owner == (object)owner && (method == null || e.method == method)) e.cancelled = true;
            entries.RemoveAll(e => e.cancelled);
        }

        internal static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.cancelled) continue;
                if (!e.owner.Alive) { e.cancelled = true; continue; }
                if (Time.time < e.at) continue;
                if (e.repeat > 0) e.at += e.repeat; else e.cancelled = true;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method);
                if (m == null) Debug.Log("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Messages.Call(e.owner, m);
            }
            entries.RemoveAll(e => e.cancelled);
        }
    }

    /// Finds parameterless instance methods by name (public or not, declared on the type or a base),
    /// cached per type.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            byName[name] = m;
            return m;
        }

        internal static object Call(Component target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
            return null;
        }

        /// Sends a message if the component's type has it; a Start returning IEnumerator runs as a coroutine.
        internal static void Send(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            object r = Call(c, m);
            var routine = r as IEnumerator;
            var mb = c as MonoBehaviour;
            if (routine != null && mb != null && mb.Alive) mb.StartCoroutine(routine);
        }
    }
}
