// Stand-in for the Unity engine: GameObject, holding a hierarchy place, components and activity.
// Every GameObject's transform is a RectTransform, so GetComponent<RectTransform>() always works.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        bool m_Active = true;
        RectTransform m_Transform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            // Unity gives a plain GameObject a Transform, and a RectTransform only to UI objects.
            m_Transform = (RectTransform)AddComponent(typeof(RectTransform));
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parent)
                    if (!t.gameObject.m_Active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            var before = Engine.CaptureActivity(m_Transform);
            m_Active = value;
            Engine.ApplyActivity(before);
        }

        internal void SetActiveSilently(bool value) { m_Active = value; }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Engine.Attach(this, c);
            Engine.Refresh(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        /// Looks at this object and its descendants, active ones only, depth first.
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// The same, inactive ones included when includeInactive is set.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_Transform.Children())
            {
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        /// Finds an active object by name, or by path "A/B/C" (a leading "/" means A is a root).
        public static GameObject Find(string name)
        {
            return Engine.FindByPath(name, true);
        }
    }
}
