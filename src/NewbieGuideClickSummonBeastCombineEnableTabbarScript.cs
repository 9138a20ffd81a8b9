/*
 * Highlights the combine-enabled tab of the summon beast info control as the guide's click target.
 * Depending on configuration, it can also click the tab itself.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastCombineEnableTabbarScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.GetNewbieGuideCombineEnableTabbarGameObject();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();

            // Param[0]=1 calls ClickHandler on the tab right after base setup, so the step goes on
            // without player input. Any other value waits for the player. A null tab skips all of
            // this without an error.
            if (currentConf.Param[0] == 1)
                ClickHandler(go);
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
