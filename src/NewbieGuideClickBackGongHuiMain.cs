/*
 * Guide step that highlights the family list tab control's close button and sets it as the click
 * region. If that control is missing, it returns without any setup.
 */
using UnityEngine;

public class NewbieGuideClickBackGongHuiMain : NewbieGuideBaseScript
{
    public NewbieGuideClickBackGongHuiMain()
    {
    }

    protected override void Initialize()
    {
        // A missing control returns silently without calling Error, and the step stays
        // uninitialized.
        if (Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().familyListTabControl == null)
        {
            return;
        }
        // The control is cast to UIFamilyListTabControl so its closeButton can be read; that
        // component's gameObject is what gets registered.
        GameObject buttonGo = ((Component) ((UIFamilyListTabControl) Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().familyListTabControl).closeButton).gameObject;
        if (null != buttonGo)
        {
            base.SetClickRegion(buttonGo);
            base.AddHighLightGameObject(buttonGo, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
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
