using UnityEngine;

/// <summary>
/// Covers the screen while the game waits (mostly for a server reply), so nothing behind it can be
/// tapped. Locks nest: each LockScreen adds one, UnlockScreen(false) takes one away and
/// UnlockScreen() lifts them all.
/// </summary>
public class UIScreenLockControl : UIBaseControl
{
    /// <summary>How the covered screen looks.</summary>
    public enum LockType
    {
        /// <summary>Covered, with the tip when one is given.</summary>
        Default,
        /// <summary>Waiting for the server: a waiting sign and the tip.</summary>
        NETWORK,
        /// <summary>Nothing shown; taps are only blocked.</summary>
        TRANSPARENT,
        /// <summary>The screen behind is blurred.</summary>
        Fuzzy,
        /// <summary>The screen goes black (while a scene object is built).</summary>
        FakeBlack,
        /// <summary>Waiting for the pay shop.</summary>
        PayShop,
        /// <summary>Waiting for the guild.</summary>
        FAMILY,
    }

    public delegate void ModalClickDelegate();

    /// <summary>A tap on the cover.</summary>
    public event ModalClickDelegate ModalClickEvent;

    /// <summary>The full-screen collider that takes the taps.</summary>
    public GameObject modal;
    public GameObject waitingSign;
    public GameObject blurBackground;
    public GameObject blackBackground;
    public UILabel tipsLabel;

    private int mLockCount;

    public LockType currentLockType { get; private set; }

    public bool isLocked
    {
        get { return mLockCount > 0; }
    }

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(modal).onClick = ModalClickHandler;
    }

    public void LockScreen()
    {
        LockScreen(LockType.Default, string.Empty, true);
    }

    public void LockScreen(LockType type)
    {
        LockScreen(type, string.Empty, true);
    }

    public void LockScreen(LockType type, string tipsKey)
    {
        LockScreen(type, tipsKey, true);
    }

    /// <summary>
    /// Covers the screen in the look of type, showing the localized tipsKey (none when empty);
    /// showWaiting false keeps the waiting sign hidden even for a network lock.
    /// </summary>
    public void LockScreen(LockType type, string tipsKey, bool showWaiting)
    {
        ++mLockCount;
        currentLockType = type;
        controlEnabled = true;
        bool waiting = showWaiting && (type == LockType.NETWORK || type == LockType.PayShop || type == LockType.FAMILY);
        waitingSign.SetActive(waiting);
        blurBackground.SetActive(type == LockType.Fuzzy);
        blackBackground.SetActive(type == LockType.FakeBlack);
        bool hasTips = !string.IsNullOrEmpty(tipsKey) && type != LockType.TRANSPARENT;
        tipsLabel.text = hasTips ? Localization.instance.Get(tipsKey) : string.Empty;
        tipsLabel.gameObject.SetActive(hasTips);
    }

    public void UnlockScreen()
    {
        UnlockScreen(true);
    }

    /// <summary>all lifts every lock; otherwise only the latest one is taken away.</summary>
    public void UnlockScreen(bool all)
    {
        mLockCount = all ? 0 : Mathf.Max(0, mLockCount - 1);
        if (mLockCount == 0 && controlEnabled)
        {
            controlEnabled = false;
        }
    }

    private void ModalClickHandler(GameObject go)
    {
        if (ModalClickEvent != null)
        {
            ModalClickEvent();
        }
    }
}
