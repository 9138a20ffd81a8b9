/// <summary>What a top-bar item (UIHallTopBarItem) counts.</summary>
public enum HallTopBarItemType
{
    Consumable_Money,
    Consumable_Diamond,
    Consumable_FamilyContribute,
    MONEY,
    POP_NUM,
    FAMILY_CONTRUCT_POWER,
}
