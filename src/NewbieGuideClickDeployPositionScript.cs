/*
 * Guides a click on one deploy position. Param[0] gives the slot index, and when Param[2] is 1 the
 * first empty entry of the battle list replaces it. A collider under that slot's click position
 * becomes the click region, and the role object there is highlighted if one exists. While the step
 * runs, the UI camera's event receiver mask is zero, and ForceClear sets it to layer 8. When
 * Param[1] is 1, completion waits for DeployModifer's ChangeCompleteEvent instead of being
 * auto-dispatched.
 */
using UnityEngine;
using Assets.Scripts.Common;
using Deploy;

public class NewbieGuideClickDeployPositionScript : NewbieGuideBaseScript
{
    private int index;

    protected override void Initialize()
    {
        index = currentConf.Param[0];

        // Example: with Param[2] 1 and a battle list [A, null, B], index becomes 1. If no entry is
        // null, the Param[0] value stays.
        if (currentConf.Param[2] == 1)
        {
            var teammates = MonoSingleton<CharacterManager>.GetInstance().GetBattleList();
            if (teammates != null)
            {
                for (int i = 0; i < teammates.Count; i++)
                {
                    if (teammates[i] == null)
                    {
                        index = i;
                        break;
                    }
                }
            }
        }

        GameObject go = DeployModifer.Instance.GetNewbieGuideRolePosition((int)index);
        GameObject goClickPosition = DeployModifer.Instance.GetNewbieGuideClickPosition((int)index);
        GameObject clickTarget = null;
        if (null != goClickPosition)
        {
            // The first collider found under the click position is used, so the region lands on an
            // object that can receive clicks.
            Collider col = goClickPosition.GetComponentInChildren<Collider>();
            if (null != col)
            {
                clickTarget = col.gameObject;
            }
        }
        if (null != goClickPosition && null != clickTarget)
        {
            SetClickRegion(clickTarget);
            // Falls back to highlighting the click target itself when no role object exists at
            // that position.
            if (null == go)
            {
                AddHighLightGameObject(clickTarget, false);
            }
            else
            {
                AddHighLightGameObject(go, false);
            }
            

            if (currentConf.Param[1] == 1)
            {
                DeployModifer.Instance.ChangeCompleteEvent += ChangeCompleteHandler;
            }

            // A mask of 0 lets the UI camera deliver events to no layer during this step.
            // ForceClear later sets 1 << 8, which is layer 8 only.
            Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().uiCamera.GetComponent<UICamera>().eventReceiverMask = 0;

            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployPositionScript初始化失败，找不到可点击的地方");
        }
    }

    /// <summary>
    /// Unhooks itself through ForceClear before dispatching completion, so a later
    /// ChangeCompleteEvent no longer reaches this script.
    /// </summary>
    private void ChangeCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        // Unsubscribes under the same Param[1] condition that Initialize used to subscribe.
        if (currentConf.Param[1] == 1)
        {
            DeployModifer.Instance.ChangeCompleteEvent -= ChangeCompleteHandler;
        }

        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().uiCamera.GetComponent<UICamera>().eventReceiverMask = (1 << 8);
    }
    protected override void ClickHandler(GameObject go)
    {
        // CompleteHandler runs first, then DeployModifer receives the chosen index as a uint
        // through OnClickPos.
        CompleteHandler();
        DeployModifer.Instance.OnClickPos((uint)index, true);
    }

    /// <summary>
    /// With Param[1] 1, completion comes from ChangeCompleteHandler rather than automatically.
    /// </summary>
    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        if (currentConf.Param[1] == 1)
        {
            return false;
        }
        return true;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }

    protected override bool IsDelegateShowBlackBackground()
    {
        return false;
    }

    protected override bool IsDelegateScreenLock()
    {
        return false;
    }
}
