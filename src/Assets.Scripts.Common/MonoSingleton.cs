/*
 * Keeps one MonoBehaviour of type T reachable through a static slot: GetInstance finds or builds
 * it on demand, while Awake lets an object already in the scene claim the slot first. Both paths
 * go through InitOnce, so Init runs at most once per object. DestroySelf and OnDestroy empty the
 * slot only when it holds that object.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A script kept once: GetInstance() gives the one in the scene, or makes a GameObject that
    /// survives scene loads and carries it. DestroySelf() destroys the object and forgets it.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_instance;
        private bool mInited;

        public static T instance
        {
            get { return GetInstance(); }
        }

        public static T Instance
        {
            get { return GetInstance(); }
        }

        public static T GetInstance()
        {
            if (s_instance == null)
            {
                T found = Object.FindObjectOfType(typeof(T)) as T;
                if (found != null)
                {
                    s_instance = found;
                }
                else
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    // AddComponent runs Awake at once, while s_instance is still null, so Awake
                    // claims the slot and runs Init; the InitOnce call below then finds mInited
                    // set and does nothing.
                    s_instance = go.AddComponent<T>();
                }
                s_instance.InitOnce();
            }
            return s_instance;
        }

        public static bool HasInstance()
        {
            return s_instance != null;
        }

        protected virtual void Awake()
        {
            if (s_instance == null)
            {
                s_instance = (T)this;
            }
            // A later duplicate finds the slot taken and is left uninitialised.
            if (s_instance == this)
            {
                InitOnce();
            }
        }

        private void InitOnce()
        {
            if (!mInited)
            {
                mInited = true;
                Init();
            }
        }

        protected virtual void Init()
        {
        }

        public virtual void DestroySelf()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
            Object.Destroy(gameObject);
        }

        protected virtual void OnDestroy()
        {
            // The check stops a destroyed duplicate from emptying the slot of the live instance.
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
