/*
 * Sets the confirm button of the teammate strengthen control as the click region and highlight,
 * then runs base setup.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickTeamamteStrengthenConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateNewStrengthenControl.GetNewbieGuideConfirmGameObject();

        // There is no else branch, so a missing button ends Initialize without an error and
        // without base setup.
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();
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
