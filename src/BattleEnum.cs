/// <summary>Battle enums shared by the model and the UI.</summary>
public class BattleEnum
{
    /// <summary>
    /// A fighting property. Config tables name properties by these numbers (equipment MainProp /
    /// SlaveProp, summon beast wFightProp, avatar PropKay).
    /// </summary>
    public enum FightProType
    {
        FP_MAXHP = 1,
        FP_ATTACK = 2,
        FP_DEFENCE = 3,
        FP_MAGDEFENCE = 4,
        FP_ELEATTACK = 5,
        FP_ELEDEFENCE = 6,
        FP_HITRATE = 7,
        FP_DODGERATE = 8,
        FP_CRIRATE = 9,
        FP_CRIATTACK = 10,
        FP_CRIDEFENCE = 11,
        FP_ADDCRI = 12,
        FP_REDUCECRI = 13,
        FP_ADDELICRI = 14,
        FP_REDUCEELICRI = 15,
        FP_ADDCRIMULTI = 16,
        FP_ADDCRIMULTIRATE = 17,
        FP_ADDCRIDUCEMULTI = 18,
        FP_CRITTIMESADD = 19,
        FP_BLKRATE = 20,
        FP_BLKRATERATE = 21,
        FP_PENETRATERATE = 22,
        FP_TOUGH = 23,
        FP_TOUGHRATE = 24
    }
}
