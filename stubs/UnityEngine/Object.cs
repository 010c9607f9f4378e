// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
// A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public virtual string name
        {
            // A destroyed object still gives its name in this stub, unlike Unity, which throws
            // when the name of a destroyed object is read.
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal virtual bool Alive { get { return !destroyed; } }

        static bool CompareBaseObjects(Object l, Object r)
        {
            bool lnull = (object)l == null, rnull = (object)r == null;
            if (lnull && rnull) return true;
            if (rnull) return !l.Alive;
            if (lnull) return !r.Alive;
            return ReferenceEquals(l, r);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object o) { return (object)o != null && o.Alive; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, (Object)other);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// Destroys the object at the end of the current frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null) Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Engine.MoveToDontDestroy(go.transform.root.gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, false, default(Pose));
        }

        /// Keeps the original's local position, rotation and scale under the new parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, default(Pose));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, new Pose(position, rotation));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in Engine.FindActive<T>()) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Engine.FindActive<T>()).ToArray();
        }
    }

    internal struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;
        public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }
}
