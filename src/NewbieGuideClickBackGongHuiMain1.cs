/*
 * Guide step that highlights the family create control's back button and sets it as the click
 * region. If that control is missing, it returns without any setup.
 */
using UnityEngine;

public class NewbieGuideClickBackGongHuiMain1 : NewbieGuideBaseScript
{
    public NewbieGuideClickBackGongHuiMain1()
    {
    }

    protected override void Initialize()
    {
        // A missing control returns silently without calling Error, and the step stays
        // uninitialized.
        if (Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().familyCreateControl == null)
        {
            return;
        }
        // The control is cast to UIFamilyCreateControl so its backButton can be read; that
        // component's gameObject becomes both the click region and the highlight.
        GameObject buttonGo = ((Component) ((UIFamilyCreateControl) Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().familyCreateControl).backButton).gameObject;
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
