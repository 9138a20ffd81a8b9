/*
 * Changes the leader's gank factor from the step config and finishes in the same call, without
 * waiting for a click.
 */
using Assets.Scripts.Common;

public class NewbieGuideAddGankValueScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // Param[0] of 0 adds gankOptions.gkGankCost. Otherwise Param[1] of 1 sets GankFactor to
        // Param[0], so {3, 1} gives 3f. Any other pair changes nothing.
        if (currentConf.Param[0] == 0)
        {
            float value = currentConf.Param[0];

            if (value == 0f)
            {
                value = UFE.config.gankOptions.gkGankCost;
            }

            MonoSingleton<UIBattleManager>.GetInstance().mainControl.AddGankFactor(value);
        }
        else if (currentConf.Param[1] == 1)
        {
            MonoSingleton<LeaderCharacterManager>.GetInstance().GankFactor = (float)currentConf.Param[0];
            MonoSingleton<UIBattleManager>.GetInstance().mainControl.AddGankFactor(0f);
        }

        base.Initialize();
        base.CompleteHandler();
    }
}
