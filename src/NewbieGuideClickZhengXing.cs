/*
 * Guide step on the character list control. It picks either the type change button or one entry of
 * typeList according to Param[0], then sets that object as the click region and highlights it.
 * When mainControl is null, Initialize returns without reporting an error.
 */
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// 点击整形
/// </summary>
public class NewbieGuideClickZhengXing : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        if (MonoSingleton<UIHallManager>.GetInstance().mainControl == null)
        {
            return;
        }
        GameObject startBattleGameObject = null;
        // Param[0] 0 selects typeChangeButton, and values 1 to 3 select typeList children 0 to 2.
        // For example, Param[0] = 2 gives GetChild(1). Any other value leaves the object null, so
        // Error is reported.
        if (this.currentConf.Param[0] == 0)
        {
            startBattleGameObject = (MonoSingleton<UIHallManager>.GetInstance().characterListControl as UICharacterListControl).typeChangeButton.gameObject;
        }
        else if (this.currentConf.Param[0] == 1)
        {
            startBattleGameObject = (MonoSingleton<UIHallManager>.GetInstance().characterListControl as UICharacterListControl).typeList.transform.GetChild(0).gameObject;
        }
        else if (this.currentConf.Param[0] == 2)
        {
            startBattleGameObject = (MonoSingleton<UIHallManager>.GetInstance().characterListControl as UICharacterListControl).typeList.transform.GetChild(1).gameObject;
        }
        else if (this.currentConf.Param[0] == 3)
        {
            startBattleGameObject = (MonoSingleton<UIHallManager>.GetInstance().characterListControl as UICharacterListControl).typeList.transform.GetChild(2).gameObject;
        }

        if (null != startBattleGameObject)
        {
            SetClickRegion(startBattleGameObject);
            AddHighLightGameObject(startBattleGameObject, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
        }
    }

    /// <summary>
    /// Together with IsDelegateModalControl, this answers true to the base class's delegation
    /// queries.
    /// </summary>
    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
