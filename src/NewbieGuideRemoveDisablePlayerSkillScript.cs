/*
 * Step that passes Param[0] to Param[2] with true to SwitchNewbieGuideSkillEnable, reversing the
 * disable step, which passes false. It then completes.
 */
using Assets.Scripts.Common;

public class NewbieGuideRemoveDisablePlayerSkillScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        MonoSingleton<UIBattleManager>.GetInstance().mainControl.SwitchNewbieGuideSkillEnable((uint)this.currentConf.Param[0], (uint)this.currentConf.Param[1], (uint)this.currentConf.Param[2], true);

        base.Initialize();

        CompleteHandler();
    }
}
