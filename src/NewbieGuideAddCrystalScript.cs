/*
 * Changes the battle crystal count from the step config and finishes in the same call, without
 * waiting for a click.
 */
using Assets.Scripts.Common;

public class NewbieGuideAddCrystalScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
        // Param[0] of 0 adds QTESummonBeastCost. Otherwise Param[1] of 1 sets Crystal to Param[0],
        // so {8, 1} gives 8. Any other pair changes nothing.
        if (currentConf.Param[0] == 0)
        {
            int value = currentConf.Param[0];

            if (value == 0)
            {
                value = UFE.config.QTESummonBeastCost;
            }

            MonoSingleton<UIBattleManager>.GetInstance().mainControl.AddCrystal(value);
        }
        else if (currentConf.Param[1] == 1)
        {
            MonoSingleton<LeaderCharacterManager>.GetInstance().Crystal = (int)currentConf.Param[0];  
            MonoSingleton<UIBattleManager>.GetInstance().mainControl.AddCrystal(0);
        }

		base.Initialize();
		base.CompleteHandler();
	}
}
