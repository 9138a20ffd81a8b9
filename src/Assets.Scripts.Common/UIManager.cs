using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A screen's UI root. Controls are loaded from their prefab under this object on first use,
    /// kept hidden, and shown or hidden with SwitchControl.
    /// </summary>
    public class UIManager<T> : MonoSingleton<T> where T : UIManager<T>
    {
        /// <summary>The camera that draws this UI.</summary>
        public Camera uiCamera;

        protected override void Awake()
        {
            base.Awake();
            PostAwake();
        }

        protected virtual void PostAwake()
        {
        }

        protected virtual void PreDestroySelf()
        {
        }

        public override void DestroySelf()
        {
            PreDestroySelf();
            base.DestroySelf();
        }

        protected void RegisterControl<C>(ref C control, string prefabPath) where C : UIBaseControl
        {
            GameObject prefab = Resources.Load(prefabPath) as GameObject;
            if (prefab == null)
            {
                ssLogger.LogError("UI prefab not found: " + prefabPath);
                return;
            }
            GameObject go = Object.Instantiate(prefab, transform) as GameObject;
            go.name = prefab.name;
            control = go.GetComponent<C>();
            go.SetActive(false);
        }

        /// <summary>
        /// The control on this manager's child of that name, or, when there is none, a new one from
        /// the prefab at prefabPath (empty: none) given that name. It starts hidden; unless
        /// lazyLoad, it is pre-initialised at once instead of on its first show.
        /// </summary>
        protected void RegisterControl<C>(string name, ref C control, string prefabPath, bool lazyLoad) where C : UIBaseControl
        {
            Transform child = transform.Find(name);
            if (child != null)
            {
                control = child.GetComponent<C>();
            }
            else if (!string.IsNullOrEmpty(prefabPath))
            {
                RegisterControl(ref control, prefabPath);
                if (control != null)
                {
                    control.name = name;
                }
            }
            if (control == null)
            {
                ssLogger.LogError("UI control not found: " + name);
                return;
            }
            control.gameObject.SetActive(false);
            if (!lazyLoad)
            {
                control.PreInitialize();
            }
        }

        protected void SwitchControl(UIBaseControl control, bool enable)
        {
            if (control != null)
            {
                control.controlEnabled = enable;
            }
        }

        public void UnRegisterControl(UIBaseControl control)
        {
            if (control != null)
            {
                control.Dispose();
                Object.Destroy(control.gameObject);
            }
        }
    }
}
