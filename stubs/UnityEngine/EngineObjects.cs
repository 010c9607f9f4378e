// Stand-in for the Unity engine: the object registry, scenes, activity, destruction and lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> allComponents = new List<Component>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData dontDestroy = new SceneData("DontDestroyOnLoad") { loaded = true };
        static SceneData defaultScene;
        static SceneData building;
        static bool suppressAwake;
        static long seqCounter;
        static readonly List<Object> destroyQueue = new List<Object>();

        internal static bool Building { get { return building != null; } }

        /// The scene new root objects go to: the one being built, else the first loaded one (else an untitled one).
        static SceneData CurrentScene
        {
            get
            {
                if (building != null) return building;
                foreach (SceneData s in scenes) if (s.loaded && s != defaultScene) return s;
                if (defaultScene == null) { defaultScene = new SceneData("") { loaded = true }; scenes.Add(defaultScene); }
                return defaultScene;
            }
        }

        static IEnumerable<SceneData> SearchScenes()
        {
            foreach (SceneData s in scenes.ToArray()) if (s.loaded || s == building) yield return s;
            yield return dontDestroy;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.sceneData = CurrentScene;
            go.sceneData.roots.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            c.seq = ++seqCounter;
            go.components.Add(c);
            allComponents.Add(c);
        }

        // ---- scenes ----

        static void Build(string name)
        {
            Action builder;
            if (!builders.TryGetValue(name, out builder))
            {
                // This goes through Debug.Log, whereas Unity reports a scene missing from the
                // build settings as an error.
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            var scene = new SceneData(name);
            scenes.Add(scene);
            SceneData prev = building;
            building = scene;
            suppressAwake = true;
            try
            {
                try { builder(); } catch (Exception e) { LogException(e); }
                var comps = new List<Component>();
                foreach (GameObject go in objects.ToArray())
                    if (go.sceneData == scene) comps.AddRange(go.components);
                Fill(comps);
            }
            finally
            {
                suppressAwake = false;
                building = prev;
                scene.loaded = true;
            }
            var all = new List<Component>();
            foreach (Component c in allComponents.ToArray())
                if (c.gameObject.sceneData == scene) all.Add(c);
            all.Sort((a, b) => a.seq.CompareTo(b.seq));
            foreach (Component c in all) Refresh(c);
        }

        internal static AsyncOperation LoadAsync(string name, LoadSceneMode mode)
        {
            // Single mode unloads every loaded scene at the moment of the call, before the new
            // scene is built. In Unity, the old scenes are unloaded when the new scene is
            // activated.
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in scenes.ToArray()) if (s.loaded) Unload(s);
            var op = new AsyncOperation();
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        internal static AsyncOperation Unload(SceneData scene)
        {
            var op = new AsyncOperation();
            if (scene == null || !scene.loaded) { op.done = true; return op; }
            scene.loaded = false;
            scenes.Remove(scene);
            foreach (GameObject root in scene.roots.ToArray()) QueueDestroy(root);
            pendingUnloads.Add(op);
            return op;
        }

        internal static SceneData SceneByName(string name)
        {
            foreach (SceneData s in scenes) if (s.name == name) return s;
            return null;
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            if (root.sceneData == dontDestroy) return;
            root.sceneData.roots.Remove(root);
            dontDestroy.roots.Add(root);
            SetScene(root.transform, dontDestroy);
        }

        static void SetScene(Transform t, SceneData s)
        {
            t.gameObject.sceneData = s;
            foreach (Transform c in t.children) SetScene(c, s);
        }

        // ---- hierarchy ----

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.gameObject;
            if (t.m_Parent != null) t.m_Parent.children.Remove(t);
            else go.sceneData.roots.Remove(go);
            t.m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(t);
                SetScene(t, parent.gameObject.sceneData);
            }
            else go.sceneData.roots.Add(go);
        }

        internal static void SetSiblingFirst(Transform t)
        {
            List<Transform> list = t.m_Parent != null ? t.m_Parent.children : null;
            if (list != null) { list.Remove(t); list.Insert(0, t); return; }
            List<GameObject> roots = t.gameObject.sceneData.roots;
            roots.Remove(t.gameObject);
            roots.Insert(0, t.gameObject);
        }

        internal static void Walk(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform c in t.children) Walk(c, into);
        }

        /// Every object of the searched scenes, in hierarchy order.
        internal static List<GameObject> AllInHierarchy()
        {
            var list = new List<GameObject>();
            foreach (SceneData s in SearchScenes())
                foreach (GameObject root in s.roots.ToArray()) Walk(root.transform, list);
            return list;
        }

        // ---- activity and messages ----

        internal static List<KeyValuePair<GameObject, bool>> CaptureActivity(Transform t)
        {
            var gos = new List<GameObject>();
            Walk(t, gos);
            var list = new List<KeyValuePair<GameObject, bool>>();
            foreach (GameObject go in gos) list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            return list;
        }

        internal static void ApplyActivity(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var pair in before)
            {
                GameObject go = pair.Key;
                if (go.destroyed || go.activeInHierarchy == pair.Value) continue;
                foreach (Component c in go.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !go.activeInHierarchy) Coroutines.StopAll(mb);
                    Refresh(c);
                }
            }
        }

        /// Brings a component's Awake/OnEnable/OnDisable in line with its object's activity and its enabled flag.
        internal static void Refresh(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || suppressAwake || !mb.Alive) return;
            GameObject go = mb.gameObject;
            if (go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            bool on = mb.awoken && mb.enabled && mb.Alive && go.activeInHierarchy;
            if (on && !mb.enabledCalled) { mb.enabledCalled = true; Messages.Send(mb, "OnEnable"); }
            else if (!on && mb.enabledCalled) { mb.enabledCalled = false; Messages.Send(mb, "OnDisable"); }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj is GameObject || obj is Component) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
            else obj.destroyed = true;
        }

        static void ProcessDestroys()
        {
            bool any = false;
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                any = true;
                if (obj is GameObject) DestroyNow((GameObject)obj);
                else DestroyNow((Component)obj);
            }
            if (!any) return;
            objects.RemoveAll(g => g.destroyed);
            allComponents.RemoveAll(c => !c.Alive);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = new List<GameObject>();
            Walk(go.transform, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    Coroutines.StopAll(mb);
                    if (mb.enabledCalled) { mb.enabledCalled = false; Messages.Send(mb, "OnDisable"); }
                }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (c.awoken) Messages.Send(c, "OnDestroy");
                    c.destroyed = true;
                }
            foreach (GameObject g in all) g.destroyed = true;
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.children.Remove(t);
            else go.sceneData.roots.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed || c.gameObject.destroyed) return;
            // Unity reports an attempt to destroy a Transform as an error, not as a plain log
            // message.
            if (c is Transform) { Debug.Log("Can't destroy Transform component of '" + c.name + "'."); return; }
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                if (mb.enabledCalled) { mb.enabledCalled = false; Messages.Send(mb, "OnDisable"); }
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // ---- lookups ----

        internal static IEnumerable<T> FindActive<T>() where T : Object
        {
            foreach (GameObject go in AllInHierarchy())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T) { yield return (T)(Object)go; continue; }
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && c is T) yield return (T)(Object)c;
            }
        }

        internal static GameObject FindByPath(string path, bool activeOnly)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in AllInHierarchy())
            {
                if (go.name != parts[parts.Length - 1] || go.destroyed) continue;
                if (activeOnly && !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.gameObject.name != parts[i]) break;
                }
                if (i >= 0) continue;
                if (rooted && t.parent != null) continue;
                return go;
            }
            return null;
        }

        internal static string PathOf(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.gameObject.name + "/" + p;
            return "/" + p;
        }
    }
}
