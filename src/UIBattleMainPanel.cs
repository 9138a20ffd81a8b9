using Assets.Scripts.Common;

/// <summary>
/// The main panel of the battle screen; CallSummon summons the summon beast for the leader's
/// crystals.
/// </summary>
public class UIBattleMainPanel : UIBasePanel
{
    /// <summary>The summon beast is on the field.</summary>
    public bool summonBeastCalled;

    /// <summary>Summons the beast when the leader has the crystals for it; false otherwise.</summary>
    public bool CallSummon()
    {
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        int cost = UFE.config.QTESummonBeastCost;
        if (summonBeastCalled || leader.Crystal < cost)
        {
            return false;
        }
        summonBeastCalled = true;
        MonoSingleton<UIBattleManager>.GetInstance().mainControl.AddCrystal(-cost);
        return true;
    }
}
