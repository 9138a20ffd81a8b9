using UnityEngine;

/// <summary>
/// A part of a control's screen that its control drives: PreInitialize once to wire it,
/// Initialize on every show (OnInitialize the first time, then OnInitializeRepeat), Dispose to
/// undo the wiring.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
    private bool mInitialized;

    public virtual void PreInitialize()
    {
    }

    public virtual void Initialize()
    {
        if (!mInitialized)
        {
            mInitialized = true;
            OnInitialize();
        }
        else
        {
            OnInitializeRepeat();
        }
    }

    public virtual void Dispose()
    {
        mInitialized = false;
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnInitializeRepeat()
    {
    }
}
