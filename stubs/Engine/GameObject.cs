// Stand-in for UnityEngine.GameObject: a named object with a transform and components, kept in
// the scene's list by Host. Objects built by the prefab loader are templates outside the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] public Transform transform;
        internal List<Component> m_Comps = new List<Component>();
        internal bool m_bActive = true, m_bKeep, m_bTemplate;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string strName, bool bTemplate)
        {
            name = strName;
            m_bTemplate = bTemplate;
            transform = new Transform();
            transform.m_GameObject = this;
            m_Comps.Add(transform);
            if (!bTemplate) Host.s_Objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_bActive; } }
        public bool activeInHierarchy
        {
            get { return m_bActive && !m_bDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_bActive == value) return;
            m_bActive = value;
            Host.Wake(this);
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Comps)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.m_Children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            c.name = name;
            if (c is Transform)
            {
                // A RectTransform takes the place of the plain transform, as on a UI object.
                transform.MoveTo((Transform)c);
                m_Comps[m_Comps.IndexOf(transform)] = c;
                transform = (Transform)c;
                return c;
            }
            m_Comps.Add(c);
            Host.Wake(this);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.m_bAwoken) c.Call("OnDestroy");
            c.m_bDestroyed = true;
            m_Comps.Remove(c);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool bDone = false;
            foreach (Component c in m_Comps.ToArray())
                if (c is MonoBehaviour && c.Call(methodName, value)) bDone = true;
            if (!bDone) Host.Error(new Exception("SendMessage " + methodName + " has no receiver!"));
        }

        // By name, or by a path from a root object such as "GUIRoot/Canvas_UI/Root_Collect".
        // Only active objects are found, as in Unity.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject go in Host.s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (parts.Length == 1 && go.name == name) return go;
                if (parts.Length == 2 && go.transform.parent == null && go.name == parts[0])
                {
                    Transform t = go.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        internal void DestroyTree()
        {
            if (m_bDestroyed) return;
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.DestroyTree();
            foreach (Component c in m_Comps.ToArray())
                if (c.m_bAwoken) c.Call("OnDestroy");
            foreach (Component c in m_Comps)
                c.m_bDestroyed = true;
            m_bDestroyed = true;
            transform.SetParent(null);
            Host.s_Objects.Remove(this);
        }

        // A copy of this object and its children, as Object.Instantiate makes it: public fields
        // are copied, and references inside the copied tree are mapped
        // to the copies.
        internal GameObject Clone()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Host.s_bCloning = true;
            GameObject copy = CloneTree(map, null);
            Host.s_bCloning = false;
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || !f.IsPublic) continue;
                        object value = f.GetValue(from);
                        Object target;
                        if (value is Object && map.TryGetValue((Object)value, out target)) value = target;
                        f.SetValue(pair.Value, value);
                    }
            }
            Host.Wake(copy);
            return copy;
        }

        GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(name, false);
            copy.m_bActive = m_bActive;
            map[this] = copy;
            foreach (Component c in m_Comps)
            {
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(c.GetType());
            }
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.m_Children)
                child.gameObject.CloneTree(map, copy.transform);
            return copy;
        }
    }
}
