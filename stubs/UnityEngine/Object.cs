// Stand-in for the Unity engine's UnityEngine.Object: names, destruction (a destroyed object
// compares equal to null, as in Unity), Instantiate and DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!obj)
            {
                return;
            }
            if (t > 0f)
            {
                Engine.Delay(t, delegate { DestroyImmediate(obj); });
                return;
            }
            Engine.DestroyAtEndOfFrame(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyTree();
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                c.gameObject.RemoveComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original, null);
            Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return o;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject go = original as GameObject;
            if (go != null)
            {
                return go.Clone(parent);
            }
            Component c = original as Component;
            if (c != null)
            {
                GameObject copy = c.gameObject.Clone(parent);
                return copy.GetComponent(c.GetType());
            }
            Object o = (Object)original.MemberwiseClone();
            o.name = original.name + "(Clone)";
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.GetComponents(type));
                }
            }
            return list.ToArray();
        }
    }

    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
