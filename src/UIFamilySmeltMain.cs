using System;
using UnityEngine;
using ProtoTable;
using Assets.Scripts.Common;
using Assets.Scripts.Framework;
using Assets.Scripts.UI;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.GameUtility;
using Assets.Scripts.Common.Utils;
using Assets.Scripts.GameSystem;
using Assets.Scripts.Utils;
using ActorCS;
using Assets.Scripts.GameLogic.GameKernal;
using UnityEngine.UI;
using Assets.Scripts.GameLogic.GameObject.Components;
using Assets.Scripts.GameLogic.GameHelper;
using Assets.Scripts.GameLogic.GameObject;
using Assets.Scripts.GameLogic.AppInterfaceActor;
using GameCoroutineSchedulerHelper;


public enum FamilypanelType
{
    FamilyshopPanel,
    PutOnTaskPanel,
}

public enum FamilyCreatePanelType
{
    Des,
    Name,
    Cost,
    Friend,
    Sign,
}

public enum FamilyStoreState
{
    Normal,
    Upgrading,
}

public enum FamilyInputType
{
    xuanyan,
    notice,
}

public enum FamilyGiftPanelType
{
    Range,
    Members,
    Confirm,
}

public enum FamilyGiftRangeType
{
    all,
    selected,
}

public enum EDanceFlag
{
    start,
    end,
}

/// <summary>
/// Conditions used for automatically joining.
/// </summary>
public enum Enum_AutoJoin_Condition
{
    Enum_Level,
    Enum_BattlePower,
    Enum_JJC_Rank,
    Enum_Other,
}
