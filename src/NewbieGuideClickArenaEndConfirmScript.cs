/*
 * Waits for a click on the confirm object from battleBoardControl, looked up through
 * UIBattleBoardRegister. The object becomes the click region and is highlighted, then base
 * initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickArenaEndConfirmScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideBattleBoardObject = Singleton<UIBattleBoardRegister>.GetInstance().battleBoardControl.GetNewbieGuideBattleBoardObject();
		if (null != newbieGuideBattleBoardObject)
		{
			base.SetClickRegion(newbieGuideBattleBoardObject);
			base.AddHighLightGameObject(newbieGuideBattleBoardObject);
			base.Initialize();
		}
		else
		{
			// A missing object leaves the step uninitialized, with only an error.
			base.Error("NewbieGuideClickArenaEndConfirmScript初始化失败，找不到确定按钮");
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
