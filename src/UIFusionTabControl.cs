/*
 * Tab bar control for the fusion screens that switches views on a TabControlChangeView
 * notification or a direct call, and records the previous view so BackToLastView can return to it.
 * A view change calls PreChangeView, updates the last and current types, then calls
 * PostChangeView. OnPreChangeView reads currentViewType before the update, so it sees the outgoing
 * view and turns the collection control off when leaving Collection; OnPostChangeView turns it on
 * after entering Collection. Disabling the whole control also turns the collection control off and
 * clears pooled textures.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFusionTabControl : UIBaseTabBarControl
{
    public UnityEngine.GameObject backBtn;

    /// <summary>
    /// Starts at the enum's default value, so BackToLastView before any change selects that view.
    /// </summary>
    private UIFusionNotificationConst.ViewType mLastViewType;

    public UIFusionNotificationConst.ViewType currentViewType
    {
        get;
        private set;
    }

    protected override void OnPreInitialize()
    {
        base.RegisterNotification("TabControlChangeView", new UINotificationHandler.NotificationDelgate(this.ChangeViewType));
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        // Unity's object truth test skips the listener when the button is unassigned or destroyed.
        if (this.backBtn)
        {
            UIEventListener.Get(this.backBtn).onClick = new UIEventListener.VoidDelegate(this.CloseClickHandler);
        }
    }

    protected override void OnIntializeRepeat()
    {
        base.OnIntializeRepeat();
    }

    private void FusionCompleteEvent()
    {
        Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionControl.RefreshData();
        Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionControl.RefreshBag(true);
    }

    private void CloseClickHandler(GameObject go)
    {
        MonoSingleton<UIHallManager>.GetInstance().BackToLastViewType();
    }

    private void ChangeViewType(object[] param)
    {
        // The first parameter is unboxed as an int and cast to the view type; an empty array, or a
        // value that cannot unbox to int, throws.
        this.ChangeViewType((UIFusionNotificationConst.ViewType)((int)param[0]));
    }

    public void ChangeViewType(UIFusionNotificationConst.ViewType viewType)
    {
        base.PreChangeView();
        // Saved before assigning, so re-selecting the current view also makes it the last view.
        this.mLastViewType = this.currentViewType;
        this.currentViewType = viewType;
        base.PostChangeView();
    }

    protected override void OnPreChangeView()
    {
        UIFusionNotificationConst.ViewType viewType = this.currentViewType;
        if (viewType == UIFusionNotificationConst.ViewType.Collection)
        {
            MonoSingleton<UIHallManager>.GetInstance().fusionCollectionControl.controlEnabled = false;
        }
    }

    protected override void OnControlDisable()
    {
        // Tests the manager's field before touching the property, so nothing is disabled when no
        // collection control exists.
        if (MonoSingleton<UIHallManager>.GetInstance().mFusionCollectionControl)
        {
            MonoSingleton<UIHallManager>.GetInstance().fusionCollectionControl.controlEnabled = false;
        }
        // Texture clearing runs on every disable, whether or not a collection control was found.
        MonoSingleton<UIResourcesPool>.GetInstance().ClearAllTexture(false);
    }

    protected override void OnPostChangeView()
    {
        UIFusionNotificationConst.ViewType viewType = this.currentViewType;
        if (viewType == UIFusionNotificationConst.ViewType.Collection)
        {
            MonoSingleton<UIHallManager>.GetInstance().fusionCollectionControl.controlEnabled = true;
        }
    }

    public void BackToLastView()
    {
        this.ChangeViewType(this.mLastViewType);
    }

    public Character GetEquipedCharacter(Equipment equipment)
    {
        ListView<Character> allCharacter = MonoSingleton<CharacterManager>.GetInstance().GetAllCharacter();
        if (allCharacter == null)
        {
            return null;
        }
        // Adds the leader to a copy of the returned list, so the leader is also searched; a null
        // leader is skipped by the loop.
        allCharacter = new ListView<Character>(allCharacter);
        allCharacter.Add(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter);
        // Returns the first owner found, searching the regular characters before the appended
        // leader.
        for (int i = 0; i < allCharacter.Count; i++)
        {
            Character character = allCharacter[i];
            if (character != null && character.ContainsEquipment(equipment))
            {
                return character;
            }
        }
        return null;
    }
}
