/*
 * Switches the backpack tab between view types, which come from the "tabControlChangeViewType"
 * notification or a direct call. The previous type is kept so that BackToLastView can return to
 * it. ChangeViewType calls PreChangeView before it records the new type and PostChangeView after.
 * OnPreChangeView turns the sell panel off when the current view is SellItem. OnPostChangeView
 * turns the collection panel on and, for SellItem, enables the sell panel and refreshes it with
 * the goods given through SetData. The collection and sell panels are resolved from the hall or
 * family register when the control is first initialized.
 */
using Assets.Scripts.Common;

public class UIBackPackTabControl : UIBaseTabBarControl
{
    public UIBackPackNotificationConst.ViewType currentViewType
    {
        get;
        private set;
    }

    public UIBackPackGoodsInfo mGoodsInfo;
    private BaseGoods mBaseGoods;              // 传给子页面用的
    private Equipment mEquipment;
    private ListView<Equipment> mEquipmentList = new ListView<Equipment>();
    private ListView<Equipment> mEquipmentPieceList = new ListView<Equipment>();
    /// <summary>
    /// Holds only one step of history. After going from A to B, a BackToLastView sets A as current
    /// and B as last, so repeated calls toggle between the two views.
    /// </summary>
    private UIBackPackNotificationConst.ViewType mLastViewType;

    private UIBackPackCollectionControl backPackCollectionControl;
    private UIBackPackSellItemControl backPackSellItemControl;
    private void SetBackPack()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            backPackCollectionControl = Singleton<UIHallManagerRegister>.GetInstance().backPackCollectionControl;
            backPackSellItemControl = Singleton<UIHallManagerRegister>.GetInstance().backPackSellItemControl;
        }
        else
        {
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
            {
                backPackCollectionControl = Singleton<UIFamilyManagerRegister>.GetInstance().backPackCollectionControl;
                backPackSellItemControl = Singleton<UIFamilyManagerRegister>.GetInstance().backPackSellItemControl;
            }
        }
    }
    protected override void OnPreInitialize()
    {
        // The notification's first parameter must be a ViewType, because the handler casts
        // param[0] directly.
        RegisterNotification("tabControlChangeViewType", ChangeViewType);
        SetBackPack();
    }

    protected override void OnIntializeRepeat()
    {
        base.OnIntializeRepeat();
    }

    void ChangeViewType(object[] param)
    {
        ChangeViewType((UIBackPackNotificationConst.ViewType)param[0]);
    }

    /* 主动改变界面类型 */
    public void ChangeViewType(UIBackPackNotificationConst.ViewType viewType)
    {
        PreChangeView();
        // The old type must be saved before currentViewType is overwritten, or BackToLastView
        // would return to the view just entered.
        mLastViewType = this.currentViewType;
        this.currentViewType = viewType;
        PostChangeView();
    }

    protected override void OnPreChangeView()
    {
        switch (this.currentViewType)
        {
            case UIBackPackNotificationConst.ViewType.EquipmentInfo:
                break;
            case UIBackPackNotificationConst.ViewType.Decompose:
                break;
            case UIBackPackNotificationConst.ViewType.SellItem:
                if (backPackSellItemControl != null)
                {
                    backPackSellItemControl.controlEnabled = false;
                }
                break;
        }
    }

    protected override void OnControlEnable()
    {
        // The leader is focused only in the hall state and only when the hall manager and its
        // scene exist. The argument passed to FocusLeader is false in an item dungeon.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine != null && MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState && UIHallManager.HasInstance()
            && UIHallManager.GetInstance().hallScene != null)
        {
            UIHallManager.GetInstance().hallScene.FocusLeader(!UIHallManager.GetInstance().isItemDungeon, null, UIHallManager.GetInstance().CameraTweenEnable());
        }
    }

    protected override void OnControlDisable()
    {
        if (backPackCollectionControl != null)
        {
            backPackCollectionControl.controlEnabled = false;
        }
        this.mGoodsInfo.gameObject.SetActive(false);
    }

    protected override void OnPostChangeView()
    {
        if (backPackCollectionControl != null)
        {
            backPackCollectionControl.controlEnabled = true;
        }
        switch (this.currentViewType)
        {
            case UIBackPackNotificationConst.ViewType.SellItem:
                if (backPackSellItemControl != null)
                {
                    backPackSellItemControl.controlEnabled = true;
                    // If the stored goods are not a BaseItem, the cast gives null and Refresh
                    // returns without changing the panel.
                    backPackSellItemControl.Refresh(mBaseGoods as BaseItem);
                }
                break;
        }
    }

    // 返回上一级界面的方法
    public void BackToLastView()
    {
        ChangeViewType(mLastViewType);
    }

    /* 传递BaseGoods给子页面 */
    public void SetData(BaseGoods baseGoods)
    {
        mBaseGoods = baseGoods;
    }

    public bool isCurrentDecomposeEnable()
    {
        // Returns true only when the equipment and its data exist and its iCanBeDecompose flag is
        // nonzero.
        if (mEquipment != null && mEquipment.data != null && mEquipment.data.iCanBeDecompose != 0)
        {
            return true;
        }
        return false;
    }

    public Character GetEquipedCharacter(Equipment equipment)
    {
        // The first character found wearing the equipment is returned, and the leader, added at
        // the end, is checked last. If the manager returns no list, the result is null even when
        // the leader holds the equipment.
        ListView<Character> chars = MonoSingleton<CharacterManager>.GetInstance().GetAllCharacter();
        if (chars == null)
        {
            return null;
        }
        // The leader is appended to a copy of the manager's list, so that list is left as it was.
        chars = new ListView<Character>(chars);
        chars.Add(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter);
        for (int i = 0; i < chars.Count; ++i)
        {
            // The null check also covers a missing leader character.
            if (chars[i] != null && chars[i].ContainsEquipment(equipment))
            {
                return chars[i];
            }
        }
        return null;
    }
}
