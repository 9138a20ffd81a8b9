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
    /// Unity's message when the control's object is destroyed; controls release what they hold.
    /// </summary>
    public virtual void OnDestroy()
    {
    }
}
