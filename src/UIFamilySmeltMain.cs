/*
 * Declares only enum types for guild panels, guild creation, store state, input, gifts and other
 * flags; ExchangeShopPanel shares FamilyshopPanel's value 0.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;


public enum FamilypanelType
{
    FamilyshopPanel,
    PutOnTaskPanel,
    /// <summary>The confirm panel's name for FamilyshopPanel (buying with contribution points).</summary>
    ExchangeShopPanel = FamilyshopPanel,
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

public enum Enum_AutoJoin_Condition
{
    /// <summary>
    /// Values follow declaration order from 0, so Enum_Other is 3.
    /// </summary>
    Enum_TaxLv,
    Enum_BattlePower,
    Enum_JJC_Rank,
    Enum_Other,
}
