using Assets.Scripts.Common;

public class XinGePlugin
{

    
}

/// <summary>
/// Typed shortcuts to hall panels; each getter returns null when the hall manager's field is null
/// or of another type.
/// </summary>
public class UIHallManagerRegister: Singleton<UIHallManagerRegister>
{
    
    public UIAwardShowControl awardShowControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().awardShowControl as UIAwardShowControl; }
    }
    
    public UIHallAvatarShopControl avtShopControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().avtShopControl as UIHallAvatarShopControl; }
    }

    public UITaskInfoTabControl taskInfoTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().taskInfoTabControl as UITaskInfoTabControl; }
    }

    public UIDailyTaskControl dailyTaskControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().dailyTaskControl as UIDailyTaskControl; }
    }

    public UIHallAchievementControl hallAchievementControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().hallAchievementControl as UIHallAchievementControl; }
    }

    public UITradeShopControl tradeShopContol
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().tradeShopControl as UITradeShopControl; }
    }

    public UIFriendMgrControl friendMgrControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().friendMgrControl as UIFriendMgrControl; }
    }

    public UIFriendListControl friendListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().friendListControl as UIFriendListControl; }
    }

    public UIAddFriendControl addFriendControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().addFriendControl as UIAddFriendControl; }
    }

    public UIFriendInviteControl friendInviteControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().friendInviteControl as UIFriendInviteControl; }
    }

    public UIBlockListControl blockListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().blockListControl as UIBlockListControl; }
    }

    public UISummonBeastInfoTabControl summonBeastInfoTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastInfoTabControl as UISummonBeastInfoTabControl;}
    }

    public UISummonBeastInfoCommonControl summonBeastInfoCommonControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastInfoCommonControl as UISummonBeastInfoCommonControl; }
    }

    public UISummonBeastStrengthenControl summonBeastStrengthenControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastStrengthenControl as UISummonBeastStrengthenControl; }
    }

    public UISummonBeastGrabResult summonBeastGrabResultControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastGrabResultControl as UISummonBeastGrabResult; }
    }

    public UISummonBeastGrabPanel summonBeastGrabPanel
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastGrabPanel as UISummonBeastGrabPanel; }
    }

    public UISummonBeastGrabStart summonBeastGrabStartControl
    {
        // The hall manager field here is spelled sunmmonBeastGrabStartControl.
        get { return MonoSingleton<UIHallManager>.GetInstance().sunmmonBeastGrabStartControl as UISummonBeastGrabStart; }
    }

    public UISmithyTabControl smithyTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().smithyTabControl as UISmithyTabControl;}
    }

    public UISmithyComposeControl smithyComposeControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().smithyComposeControl as UISmithyComposeControl; }
    }

    public UISmithyCollectionControl smithyCollectionControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().smithyCollectionControl as UISmithyCollectionControl; }
    }

    public UIBackPackTabControl backPackTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().backPackTabControl as UIBackPackTabControl;}
    }

    public UIBackPackCollectionControl backPackCollectionControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().backPackCollectionControl as UIBackPackCollectionControl; }
    }

    public UIBackPackSellItemControl backPackSellItemControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().backPackSellItemControl as UIBackPackSellItemControl;}
    }

    public UIPayShopControl payShopControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().payShopControl as UIPayShopControl; }
    }
    public UIPayChargeControl payChargeControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().payChargeControl as UIPayChargeControl; }
    }

    public UIFusionTabControl fusionTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fusionTabControl as UIFusionTabControl;}
    }

    public UIFusionCollectionControl fusionCollectionControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fusionCollectionControl as UIFusionCollectionControl; }
    }

    /// <summary>
    /// This reads a different hall manager field from fusionCollectionControl but casts it to the
    /// same type.
    /// </summary>
    public UIFusionCollectionControl fusionCollectionCommonControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fusionCollectionCommonControl as UIFusionCollectionControl; }
    }

    public UIDeployControl deployControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().deployControl as UIDeployControl;}
    }
    public UICharacterListControl characterListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().characterListControl as UICharacterListControl;}
    }
    public UIDeployTypeListControl deployTypeListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().deployTypeListControl as UIDeployTypeListControl; }
    }

    public UIMonthSignInControl monthSignInControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().monthSignInControl as UIMonthSignInControl; }
    }

    public UIFightValueGrowControl fightValueIncreaseControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fightValueIncreaseControl as UIFightValueGrowControl; }
    }
}
