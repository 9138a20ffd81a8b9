/*
 * Declares a plain bed record and currency codes numbered one to five.
 */
using UnityEngine;

public struct BedInfo {
 
    public string name1;
    public string name2;
    public int count;
    public bool isBigBed;
}
public enum CurrencyType
{
    ENUM_GOLD = 1,
    ENUM_DIAMOND=2,
    ENUM_REPUTATION = 3,
    ENUM_HELPGONG = 4,
    ENUM_KUNGFUCOIN = 5,
}
