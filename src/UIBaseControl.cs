using UnityEngine;

/// <summary>
/// A screen part shown and hidden through controlEnabled. The first show pre-initialises it (once,
/// unless PreInitialize is called again) and initialises it (once); every show then runs
/// OnIntializeRepeat and OnControlEnable, every hide OnControlDisable. Dispose undoes what the
/// hooks subscribed.
/// </summary>
public class UIBaseControl : MonoBehaviour
{
    private bool mPreInitialized;
    private bool mInitialized;
    private bool mControlEnabled;
    private bool mVisible = true;
    private UINotificationHandler mNotificationHandler = new UINotificationHandler();

    public bool controlEnabled
    {
        get { return mControlEnabled; }
        set
        {
            if (value)
            {
                if (!mPreInitialized)
                {
                    PreInitialize();
                }
                if (!mInitialized)
                {
                    mInitialized = true;
                    OnInitialize();
                }
                gameObject.SetActive(true);
                mControlEnabled = true;
                OnIntializeRepeat();
                OnControlEnable();
            }
            else
            {
                bool wasEnabled = mControlEnabled;
                mControlEnabled = false;
                if (wasEnabled)
                {
                    OnControlDisable();
                }
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides what the control draws (its children) while it stays enabled, e.g. while a
    /// full-screen effect plays; controlEnabled and its hooks are left as they are.
    /// </summary>
    public bool visible
    {
        get { return mVisible; }
        set
        {
            mVisible = value;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(value);
            }
        }
    }

    public void PreInitialize()
    {
        mPreInitialized = true;
        OnPreInitialize();
    }

    public void Dispose()
    {
        OnDispose();
    }

    protected virtual void OnPreInitialize()
    {
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnIntializeRepeat()
    {
    }

    protected virtual void OnControlEnable()
    {
    }

    protected virtual void OnControlDisable()
    {
    }

    protected virtual void OnDispose()
    {
    }

    /// <summary>
    /// Unity's message when the control's object is destroyed (also with its scene): an initialised
    /// control is disposed, so nothing it subscribed calls it any more; controls release what they hold.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (mInitialized)
        {
            Dispose();
        }
    }

    /// <summary>Shows a panel of this control and initialises it for the show.</summary>
    protected void SwitchPanel(UIBasePanel panel)
    {
        SwitchPanel(panel, true);
    }

    /// <summary>The panel SwitchPanel showed last (null once it is hidden).</summary>
    protected UIBasePanel currentPanel { get; private set; }

    /// <summary>Shows (and initialises) or hides a panel of this control.</summary>
    protected void SwitchPanel(UIBasePanel panel, bool show)
    {
        if (panel == null)
        {
            return;
        }
        panel.gameObject.SetActive(show);
        if (show)
        {
            currentPanel = panel;
            panel.Initialize();
        }
        else if (currentPanel == panel)
        {
            currentPanel = null;
        }
    }

    /// <summary>The back key while the control is shown; controls that close on it override this.</summary>
    public virtual void OnBack()
    {
    }

    /// <summary>Shows the control's current data again; controls that show data override this.</summary>
    public virtual void Refresh()
    {
    }

    /// <summary>A call whose arguments only the control knows (see the override).</summary>
    public virtual void CustomMethod(params object[] args)
    {
    }

    /// <summary>Unity's per-frame message; controls that animate or count down override it.</summary>
    protected virtual void Update()
    {
    }

    /// <summary>Has handler called when the notification name is sent to this control.</summary>
    protected void RegisterNotification(string name, UINotificationHandler.NotificationDelgate handler)
    {
        mNotificationHandler.Register(name, handler);
    }

    /// <summary>Sends this control the notification name with its arguments.</summary>
    public void SendNotification(string name, params object[] args)
    {
        mNotificationHandler.Send(name, args);
    }

    /// <summary>
    /// Loads a panel of this control from its prefab under the control, hidden and
    /// pre-initialised; SwitchPanel shows it.
    /// </summary>
    protected void RegisterPanel<T>(ref T panel, string prefabPath) where T : UIBasePanel
    {
        int prefabId = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(prefabPath);
        GameObject go = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(prefabId, transform);
        panel = go.GetComponent<T>();
        go.SetActive(false);
        panel.PreInitialize();
    }

    /// <summary>Disposes and destroys a panel loaded by RegisterPanel, and clears the field.</summary>
    protected void UnRegisterPanel<T>(ref T panel) where T : UIBasePanel
    {
        if (panel == null)
        {
            return;
        }
        panel.Dispose();
        Object.Destroy(panel.gameObject);
        panel = null;
    }
}
