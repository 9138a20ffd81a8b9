// Stand-in for the Unity engine's GameObject: a named node of the scene tree that carries
// components, with active flags, lookup by name and path, and messages sent to its scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        private Transform m_Transform;

        public int layer;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>The ParticleSystem on this object, or null (the engine's old shortcut).</summary>
        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                Engine.HierarchyActiveChanged(this, now);
            }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.SetActive(state);
            }
        }

        /// <summary>
        /// A tag that was never defined just compares unequal here, while Unity reports an error
        /// for a tag missing from its tag list.
        /// </summary>
        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in Engine.RootObjects())
                {
                    if (root.activeInHierarchy && root.name == rootName)
                    {
                        if (slash < 0)
                        {
                            return root;
                        }
                        Transform t = root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform)
            {
                return;
            }
            Engine.ComponentRemoved(c, activeInHierarchy);
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Convert<T>(GetComponents(typeof(T)));
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Convert<T>(GetComponentsInChildren(typeof(T), false));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Convert<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }

        private void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.Collect(type, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        internal static T[] Convert<T>(Component[] list)
        {
            T[] result = new T[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// options is ignored, so a message that no script handles passes without a word. Unity
        /// reports an error in that case under RequireReceiver, which is also Unity's own default
        /// for the overloads that take no options. The overloads here pass DontRequireReceiver
        /// instead.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    Engine.CallMessage(mb, methodName, value);
                }
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            SendMessage(methodName, parameter, options);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, parameter, options);
            }
        }

        /// <summary>
        /// This goes through SendMessage's two-argument overload, so it too never reports a missing
        /// receiver, unlike Unity's default.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                t.gameObject.SendMessage(methodName, value);
            }
        }

        internal GameObject Clone(Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                Component c = pair.Key as Component;
                if (c != null && !(c is Transform))
                {
                    CopySerialized(c, (Component)pair.Value, map);
                }
            }
            copy.name = name + "(Clone)";
            copy.m_ActiveSelf = m_ActiveSelf;
            copy.m_Transform.SetParent(parent, false);
            Engine.Awaken(copy);
            return copy;
        }

        private GameObject CloneTree(Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name);
            copy.m_ActiveSelf = m_ActiveSelf;
            copy.layer = layer;
            copy.tag = tag;
            map[this] = copy;
            map[m_Transform] = copy.m_Transform;
            copy.m_Transform.CopyLocal(m_Transform);
            foreach (Component c in m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // A fresh instance: what is not serialized starts as the class sets it up.
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = copy;
                if (c is Behaviour)
                {
                    ((Behaviour)cc).m_Enabled = ((Behaviour)c).m_Enabled;
                }
                copy.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                GameObject cg = child.gameObject.CloneTree(map);
                cg.m_Transform.SetParent(copy.m_Transform, false);
                cg.m_ActiveSelf = child.gameObject.m_ActiveSelf;
            }
            return copy;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]); references to objects
        /// inside the copied tree point at their copies.</summary>
        private static void CopySerialized(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object v = f.GetValue(src);
                    if (v is Array)
                    {
                        Array a = (Array)v;
                        Array b = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++)
                        {
                            b.SetValue(Mapped(a.GetValue(i), map), i);
                        }
                        v = b;
                    }
                    else if (v is System.Collections.IList && v.GetType().GetConstructor(Type.EmptyTypes) != null)
                    {
                        System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in (System.Collections.IList)v)
                        {
                            list.Add(Mapped(e, map));
                        }
                        v = list;
                    }
                    f.SetValue(dst, Mapped(v, map));
                }
            }
        }

        /// <summary>A copy of a plain serializable object, its references mapped like a component's.</summary>
        private static object CopyPlain(object src, Dictionary<object, object> map)
        {
            object dst = Activator.CreateInstance(src.GetType());
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(dst, Mapped(f.GetValue(src), map));
                    }
                }
            }
            return dst;
        }

        private static object Mapped(object v, Dictionary<object, object> map)
        {
            object mapped;
            EventDelegate callback = v as EventDelegate;
            if (callback != null && callback.target != null)
            {
                // A prefab's callback runs on the copy of its target.
                return new EventDelegate((MonoBehaviour)Mapped(callback.target, map), callback.methodName);
            }
            if (v != null && !(v is Object) && Resources.PlainSerializable(v.GetType()))
            {
                return CopyPlain(v, map);
            }
            return v != null && map.TryGetValue(v, out mapped) ? mapped : v;
        }

        internal void DestroyTree()
        {
            if (m_Destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.DestroyTreeInner(wasActive);
            }
            DestroySelfOnly(wasActive);
            m_Transform.SetParent(null, false);
            Engine.Unregister(this);
        }

        private void DestroyTreeInner(bool parentActive)
        {
            bool wasActive = parentActive && m_ActiveSelf;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.DestroyTreeInner(wasActive);
            }
            DestroySelfOnly(wasActive);
            Engine.Unregister(this);
        }

        private void DestroySelfOnly(bool wasActive)
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is Transform))
                {
                    Engine.ComponentRemoved(c, wasActive);
                }
                c.m_Destroyed = true;
            }
            m_Destroyed = true;
        }
    }
}
