/*
 * Keeps the family construction power, money and popularity counters in the building view's top
 * bar in step with FamilyManager's brief info. Awake sets each item's type and fills its first
 * value when brief info exists. It also wires each add button to a message box that explains that
 * resource, and subscribes ChangeHanler to FamilyMapManager's FamilyAttrRefresh event.
 * ChangeHanler rewrites all three values each time the event fires. Destroy removes the
 * subscription.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyBuildingTopBar : UIBaseControl
{
    public UIHallTopBarItem contructPower;
    public UIHallTopBarItem money;
    public UIHallTopBarItem popularity;

    void Awake()
    {

        if (contructPower != null)
        {
            contructPower.type = HallTopBarItemType.FAMILY_CONTRUCT_POWER;
            if (FamilyManager.GetInstance().myfamilyBriefInfo != null)
            {
                // Values are cast to int. Construction power and money use the two-argument
                // SetValue with 0; popularity uses the one-argument overload.
                contructPower.SetValue((int)FamilyManager.GetInstance().myfamilyBriefInfo.familyContructPower, 0);
            }
            UIEventListener.Get(contructPower.addButton).onClick = ContructPowerClickHandler;
        }

        if (money != null)
        {
            money.type = HallTopBarItemType.MONEY;
            if (FamilyManager.GetInstance().myfamilyBriefInfo != null)
            {
                money.SetValue((int)FamilyManager.GetInstance().myfamilyBriefInfo.familyMoney, 0);
            }
            
            UIEventListener.Get(money.addButton).onClick = MoneyClickHandler;
        }
        if (popularity != null)
        {
            popularity.type = HallTopBarItemType.POP_NUM;
            if (FamilyManager.GetInstance().myfamilyBriefInfo != null)
            {
                popularity.SetValue((int)FamilyManager.GetInstance().myfamilyBriefInfo.familyPopularityNum);
            }
            
            UIEventListener.Get(popularity.addButton).onClick = PopularityClickHandler;
        }
        // Subscribes even when none of the three items is assigned.
        MonoSingleton<FamilyMapManager>.GetInstance().FamilyAttrRefresh += ChangeHanler;
    }

    /// <summary>
    /// Unlike Awake, this reads myfamilyBriefInfo without a null check, so brief info must exist
    /// whenever FamilyAttrRefresh is raised. The type is set again before each value.
    /// </summary>
    private void ChangeHanler()
    {
        if (contructPower != null)
        {
            contructPower.type = HallTopBarItemType.FAMILY_CONTRUCT_POWER;
            contructPower.SetValue((int)FamilyManager.GetInstance().myfamilyBriefInfo.familyContructPower, 0);
        }

        if (money != null)
        {
            money.type = HallTopBarItemType.MONEY;
            money.SetValue((int)FamilyManager.GetInstance().myfamilyBriefInfo.familyMoney, 0);
        }
        if (popularity != null)
        {
            popularity.type = HallTopBarItemType.POP_NUM;
            popularity.SetValue((int)FamilyManager.GetInstance().myfamilyBriefInfo.familyPopularityNum);
        }
    }


    void ContructPowerClickHandler(GameObject go)
    {
        // The callback does nothing, so the box only shows the localized explanation until it is
        // closed.
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_BUILDING_TOP_BAR_CONSTRUCT_POWER_TIP"), delegate(UIMessageBox mb)
        {
            return;
        });
    }

    void MoneyClickHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_BUILDING_TOP_BAR_MONEY"), delegate (UIMessageBox mb)
        {
            return;
        });
    }

    void PopularityClickHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_BUILDING_TOP_BAR_POPULARITY"), delegate(UIMessageBox mb)
        {
            return;
        });
    }

    /// <summary>
    /// The HasInstance guard keeps the unsubscribe from touching FamilyMapManager when no instance
    /// exists.
    /// </summary>
    private void Destroy()
    {
        if (MonoSingleton<FamilyMapManager>.HasInstance())
        {
            MonoSingleton<FamilyMapManager>.GetInstance().FamilyAttrRefresh -= ChangeHanler;
        }
    }
}
