// Stand-in for the Unity engine: Instantiate (cloning a hierarchy with its serialized fields) and the
// filling of serialized fields that a scene would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Engine
    {
        const int FillDepth = 4;
        static readonly Assembly standIn = typeof(Engine).Assembly;

        // ---- serialization rules ----

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsFrameworkType(Type t)
        {
            return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !IsFrameworkType(t);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Jagged arrays such as int[][] pass this check by recursion, and the List<> check
            // below lets List<List<T>> pass the same way. Unity does not serialize nested
            // containers, so the stub clones and fills fields that Unity would leave alone.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == standIn || (t.IsDefined(typeof(SerializableAttribute), false) && !IsFrameworkType(t));
            return IsSerializableClass(t);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type, bool projectOnly)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (projectOnly && t.Assembly == standIn) yield break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerializedField(f)) yield return f;
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool placed, Pose pose)
        {
            if ((object)original == null || !original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A non-GameObject object, such as an asset, is built here without running a
                // constructor. Every instance field is then copied over, serialized or not, and
                // references are shared rather than cloned. Unity's Instantiate of such an object
                // duplicates only its serialized data.
                var copy = (Object)FormatterServices.GetUninitializedObject(original.GetType());
                foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            bool prev = suppressAwake;
            suppressAwake = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component && !(pair.Key is Transform))
                        foreach (FieldInfo f in SerializedFields(pair.Key.GetType(), false))
                        {
                            object v = CopyValue(f.GetValue(pair.Key), map, 0);
                            if (v != Skip) f.SetValue(pair.Value, v);
                        }
                if (parent != null) Reparent(clone.transform, parent);
                // The rotation is applied as localRotation after reparenting. Under a rotated
                // parent this differs from Unity, where the rotation given to Instantiate is a
                // world rotation.
                if (placed) { clone.transform.position = pose.position; clone.transform.localRotation = pose.rotation; }
            }
            finally { suppressAwake = prev; }
            var comps = new List<Component>();
            foreach (object o in map.Values) if (o is Component) comps.Add((Component)o);
            comps.Sort((a, b) => a.seq.CompareTo(b.seq));
            foreach (Component c in comps) Refresh(c);
            return original is Component ? (Object)map[original] : clone;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            ((RectTransform)go.transform).CopyRect((RectTransform)src.transform);
            if (parent != null) Reparent(go.transform, parent.transform);
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.Children()) CloneTree(child.gameObject, go, map);
            return go;
        }

        static readonly object Skip = new object();

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v is UnityEventBase) return ((UnityEventBase)v).CloneFor(map);
            if (depth > 7) return Skip;
            if (v is Array)
            {
                var src = (Array)v;
                Array a = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) { object e = CopyValue(src.GetValue(i), map, depth + 1); a.SetValue(e == Skip ? null : e, i); }
                return a;
            }
            if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); list.Add(c == Skip ? null : c); }
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = FormatterServices.GetUninitializedObject(t);
                foreach (FieldInfo f in AllFields(t))
                {
                    object fv = IsSerializedField(f) ? CopyValue(f.GetValue(v), map, depth + 1) : f.GetValue(v);
                    f.SetValue(copy, fv == Skip ? null : fv);
                }
                return copy;
            }
            return Skip;
        }

        // ---- filling serialized fields as a scene holds them ----

        /// Fills the null serialized fields of the components under root (root included), as after a scene load.
        public static void FillFields(GameObject root)
        {
            var gos = new List<GameObject>();
            Walk(root.transform, gos);
            var comps = new List<Component>();
            foreach (GameObject go in gos) comps.AddRange(go.components);
            bool prev = suppressAwake;
            suppressAwake = true;
            List<Component> made;
            try { made = Fill(comps); }
            finally { suppressAwake = prev; }
            foreach (Component c in made) Refresh(c);
        }

        static List<Component> Fill(List<Component> comps)
        {
            var made = new List<Component>();
            var queue = new Queue<KeyValuePair<Component, int>>();
            foreach (Component c in comps) queue.Enqueue(new KeyValuePair<Component, int>(c, 0));
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();
                var created = new List<GameObject>();
                FillObject(item.Key, item.Key.gameObject, item.Value, 0, created);
                foreach (GameObject go in created)
                    foreach (Component c in go.components)
                        if (!(c is Transform)) { made.Add(c); queue.Enqueue(new KeyValuePair<Component, int>(c, item.Value + 1)); }
            }
            return made;
        }

        static void FillObject(object target, GameObject owner, int depth, int nesting, List<GameObject> created)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType(), true))
            {
                // A field hidden from the inspector holds no reference in a scene.
                bool hidden = f.IsDefined(typeof(HideInInspector), true);
                object v = f.GetValue(target);
                if (v == null)
                {
                    v = Make(f.FieldType, f.Name, owner, depth, nesting, true, hidden, created);
                    if (v != null) f.SetValue(target, v);
                }
                else if (v is IList && !hidden && (v is Array || f.FieldType.IsGenericType))
                {
                    var list = (IList)v;
                    Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] == null)
                            list[i] = Make(et, f.Name + "[" + i + "]", owner, depth, nesting, false, false, created);
                }
                else if (IsSerializableClass(v.GetType()) && nesting < FillDepth)
                    FillObject(v, owner, depth, nesting + 1, created);
            }
        }

        static object Make(Type t, string name, GameObject owner, int depth, int nesting, bool shared, bool hidden, List<GameObject> created)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return Activator.CreateInstance(t, true);
            if (IsSerializableClass(t))
            {
                if (nesting >= FillDepth || t.GetConstructor(Type.EmptyTypes) == null) return null;
                object o = Activator.CreateInstance(t);
                FillObject(o, owner, depth, nesting + 1, created);
                return o;
            }
            // From here on, a null Object-typed field gets a value: an existing component found in
            // the searched scenes, a new child GameObject (with the component added) or a new
            // asset instance. In a Unity scene, an unassigned object reference simply stays null
            // after load.
            if (hidden || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (shared && t.Assembly != standIn)
                    foreach (GameObject go in AllInHierarchy())
                    {
                        Component found = go.GetComponent(t);
                        if (found != null) return found;
                    }
                if (depth >= FillDepth) return null;
                GameObject child = NewChild(name, owner, created);
                return typeof(Transform).IsAssignableFrom(t) ? child.transform : child.AddComponent(t);
            }
            if (t == typeof(GameObject)) return depth >= FillDepth ? null : NewChild(name, owner, created);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        static GameObject NewChild(string name, GameObject owner, List<GameObject> created)
        {
            var go = new GameObject(name);
            Reparent(go.transform, owner.transform);
            created.Add(go);
            return go;
        }
    }
}
