/*
 * Guide step that highlights one entry of the summon-beast chooser in the dungeon area panel and
 * makes it the click region. If no entry comes back, it reports an error instead of initializing.
 */
using UnityEngine;

public class NewbieGuideClickAnimalBattleTypeScript : NewbieGuideBaseScript
{
    public NewbieGuideClickAnimalBattleTypeScript()
    {
    }

    protected override void Initialize()
    {
        // The item index is the unlock ID minus one, so an unlock ID of 3 selects item 2; the int
        // cast is applied after the subtraction.
        GameObject newbieGuideItem = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaControl.sunmmonBeastChosePanel.GetNewbieGuideItem((int) (NewbieGuideCheckTriggerConditionUtil.GetSummonBeastUnlockID() - 1));
        if (null != newbieGuideItem)
        {
            base.SetClickRegion(newbieGuideItem);
            base.AddHighLightGameObject(newbieGuideItem, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickAnimalBattleTypeScript初始化失败，找不到按钮");
        }
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
