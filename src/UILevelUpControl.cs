using System;
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

/// <summary>
/// The level-up screen. A screen that gives the leader experience takes a snapshot before
/// (SyncUnlock, then CreatePropertyData) and one after; Refresh shows the old and the new level
/// and the functions unlocked in between, Show opens it when the level went up, and the confirm
/// button closes it and raises ConfirmEvent.
/// </summary>
public class UILevelUpControl : UIBaseControl
{
    public delegate void LevelUpEvent();

    /// <summary>Raised when the player closes the screen.</summary>
    public event LevelUpEvent ConfirmEvent;

    /// <summary>The leader's level and the functions unlocked for it at one moment.</summary>
    public class PropertyData
    {
        public uint level;
        public ListView<UNLOCK_ID_MACRO> unlocked = new ListView<UNLOCK_ID_MACRO>();
    }

    public UILabel fromLevelLabel;
    public UILabel toLevelLabel;

    /// <summary>The functions unlocked by the new level, one a line.</summary>
    public UILabel unlockLabel;

    public GameObject confirmButton;

    private ListView<UNLOCK_ID_MACRO> mUnlocked = new ListView<UNLOCK_ID_MACRO>();
    private PropertyData mFrom;
    private PropertyData mTo;
    private LevelUpEvent mCallback;

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
    }

    /// <summary>Reads again which functions (those the unlock table lists) the leader has unlocked.</summary>
    public void SyncUnlock()
    {
        mUnlocked.Clear();
        UnlockDataManager unlockData = Singleton<UnlockDataManager>.GetInstance();
        foreach (UNLOCK_ID_MACRO id in Enum.GetValues(typeof(UNLOCK_ID_MACRO)))
        {
            if (unlockData.GetData((uint)id) != null && unlockData.CheckUnlock(id))
            {
                mUnlocked.Add(id);
            }
        }
    }

    /// <summary>A snapshot of the leader's level and the functions of the last SyncUnlock; null without a leader.</summary>
    public PropertyData CreatePropertyData()
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        if (leader == null)
        {
            return null;
        }
        PropertyData data = new PropertyData();
        data.level = leader.Level;
        data.unlocked.AddRange(mUnlocked);
        return data;
    }

    /// <summary>Shows the level before and after and the functions unlocked in between.</summary>
    public void Refresh(PropertyData from, PropertyData to)
    {
        mFrom = from;
        mTo = to;
        fromLevelLabel.text = from.level.ToString();
        toLevelLabel.text = to.level.ToString();
        string unlockText = string.Empty;
        for (int i = 0; i < to.unlocked.Count; i++)
        {
            if (!from.unlocked.Contains(to.unlocked[i]))
            {
                string tip = Singleton<UnlockDataManager>.GetInstance().GetUnlockTip(to.unlocked[i]);
                unlockText += (unlockText.Length > 0 ? "\n" : string.Empty) + tip;
            }
        }
        unlockLabel.text = unlockText;
    }

    /// <summary>Opens the screen when the last Refresh showed a higher level; callback runs on confirm.</summary>
    public void Show(LevelUpEvent callback = null)
    {
        if (mFrom == null || mTo == null || mTo.level <= mFrom.level)
        {
            return;
        }
        mCallback = callback;
        controlEnabled = true;
    }

    private void ConfirmClickHandler(GameObject go)
    {
        controlEnabled = false;
        mFrom = null;
        mTo = null;
        LevelUpEvent callback = mCallback;
        mCallback = null;
        if (ConfirmEvent != null)
        {
            ConfirmEvent();
        }
        if (callback != null)
        {
            callback();
        }
    }
}
