/*
 * Guides a tap on a hall character chosen from the config. Param[0] picks the mode, Param[1] the
 * condition, Param[3] an extra argument for condition 6, and Param[2] the info view opened on the
 * tap. GetNewbieGuideActor returns the leader or a deployed teammate's object. Initialize
 * highlights it and sets the UI camera's event mask to 0 until Clear sets it to 256. ClickHandler
 * completes the step before handing the object to the hall scene's CheckActorClick.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickLeaderScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = GetNewbieGuideActor(currentConf.Param[0], currentConf.Param[1], currentConf.Param[3]);

        if (null != go)
        {
            MonoSingleton<UIHallManager>.GetInstance().uiCamera.GetComponent<UICamera>().eventReceiverMask = 0;
            SetClickRegion(go);
            AddHighLightGameObject(go, false);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickLeaderScript初始化失败，找不到主角");
        }
    }

    /// <summary>
    /// Mode 0 returns the leader and mode 1 searches teammates. Mode 2 returns the leader when the
    /// leader meets condition param2, and otherwise falls back to the first teammate that does;
    /// condition 0 in mode 2 returns the leader directly. Any other mode or condition returns null,
    /// which Initialize reports as Error. Example: Param {2, 3, x, y} returns the leader if
    /// CanStudySkill(leader) holds, else the first hero in the battle list for which it holds.
    /// </summary>
    public GameObject GetNewbieGuideActor(uint param1, uint param2, uint param4)
    {
        if (0 == param1)
        {
            return Deploy.DeployModifer.Instance.GetLeader();
        }
        else if (1 == param1)
        {
            return GetNewbieGuideTeammate(param2, param4);
        }
        else if (2 == param1)
        {
            // Read once and shared by the condition checks below.
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            if (0 == param2)
            {
                return Deploy.DeployModifer.Instance.GetLeader();
            }
            else if (1 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CanUpgradeSkill(leader))
                {
                    return Deploy.DeployModifer.Instance.GetLeader();
                }
                else
                {
                    // Only condition 6 passes param4 on. For conditions 1 to 5 the teammate search
                    // uses its default of 0, which those conditions do not read.
                    return GetNewbieGuideTeammate(param2);
                }
            }
            else if (2 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CanEquipmentStrengthen(leader))
                {
                    return Deploy.DeployModifer.Instance.GetLeader();
                }
                else
                {
                    return GetNewbieGuideTeammate(param2);
                }
            }
            else if (3 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CanStudySkill(leader))
                {
                    return Deploy.DeployModifer.Instance.GetLeader();
                }
                else
                {
                    return GetNewbieGuideTeammate(param2);
                }
            }
            else if (4 == param2)
            {
                if (null != leader && leader.CheckAwakeEnabled())
                {
                    return Deploy.DeployModifer.Instance.GetLeader();
                }
                else
                {
                    return GetNewbieGuideTeammate(param2);
                }
            }
            else if (5 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CheckOwnEquipmentEnableEquipCondition(leader))
                {
                    return Deploy.DeployModifer.Instance.GetLeader();
                }
                else
                {
                    return GetNewbieGuideTeammate(param2);
                }
            }
            else if (6 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CheckLackEquipmentFragmentCondition(leader, param4))
                {
                    return Deploy.DeployModifer.Instance.GetLeader();
                }
                else
                {
                    return GetNewbieGuideTeammate(param2, param4);
                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Walks the battle list in order, skipping null entries and non-HERO roles, and returns the
    /// deployed object for the first hero meeting condition param2. The conditions are: 0 none, 1
    /// CanUpgradeSkill, 2 CanEquipmentStrengthen, 3 CanStudySkill, 4 CheckAwakeEnabled, 5
    /// CheckOwnEquipmentEnableEquipCondition, 6 CheckLackEquipmentFragmentCondition with param4. A
    /// param2 above 6 matches nothing and yields null.
    /// </summary>
    private GameObject GetNewbieGuideTeammate(uint param2, uint param4 = 0)
    {
        ListView<Character> battleList = MonoSingleton<CharacterManager>.GetInstance().GetBattleList();
        if (null == battleList)
        {
            return null;
        }

        for (int i = 0, imax = battleList.Count; i < imax; ++i)
        {
            Character teammate = battleList[i];
            if (null == teammate || teammate.roleType != Character.RoleType.HERO)
            {
                continue;
            }

            if (0 == param2)
            {
                // The deploy position is selected by the battle-list index i, which counts skipped
                // entries. For a list [null, non-hero, heroA] with param2 0, this asks for
                // position 2.
                return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
            }
            else if (1 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CanUpgradeSkill(teammate))
                {
                    return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
                }
            }
            else if (2 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CanEquipmentStrengthen(teammate))
                {
                    return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
                }
            }
            else if (3 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CanStudySkill(teammate))
                {
                    return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
                }
            }
            else if (4 == param2)
            {
                if (teammate.CheckAwakeEnabled())
                {
                    return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
                }
            }
            else if (5 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CheckOwnEquipmentEnableEquipCondition(teammate))
                {
                    return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
                }
            }
            else if (6 == param2)
            {
                if (NewbieGuideCheckTriggerConditionUtil.CheckLackEquipmentFragmentCondition(teammate, param4))
                {
                    return Deploy.DeployModifer.Instance.GetNewbieGuideRolePosition(i);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Completes the step first, then lets the hall scene process the tap, casting Param[2] to the
    /// ViewType it should open.
    /// </summary>
    protected override void ClickHandler(GameObject go)
    {
        this.CompleteHandler();
        MonoSingleton<UIHallManager>.GetInstance().hallScene.CheckActorClick(go, (UILeaderInfoTabControl.ViewType)currentConf.Param[2]);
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

    protected override bool IsDelegateCameraMove()
    {
        return true;
    }

    protected override void Clear()
    {
        base.Clear();
        MonoSingleton<UIHallManager>.GetInstance().uiCamera.GetComponent<UICamera>().eventReceiverMask = 256;
    }
}
