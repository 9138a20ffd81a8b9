/*
 * Guide step that shows a notice box at newbie-guide priority and sets the box's confirm button as
 * the click region and highlight.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuidePopupWelcomePanelScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        UINoticeBox box = MonoSingleton<UICommonManager>.GetInstance().noticeBoxControl.ShowMessage(CommonBoxPriority.PRIORITY_NEWBIE_GUIDE, null, null, "LoadingBg/Welcome", null, null, null);

        // If ShowMessage returns null, base.Initialize still runs, but no click region or
        // highlight is set.
        if (null != box)
        {
            SetClickRegion(box.confirmButton);
            AddHighLightGameObject(box.confirmButton);
        }

        base.Initialize();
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
