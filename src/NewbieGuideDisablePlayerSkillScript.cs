using Assets.Scripts.Common;

/// <summary>
/// 0 : 淘气哪只，天龙大狐狸 法师  ---左天天破
/// 1 : 白草绝杀蛇 左 天龙大灰狼碎石
/// 2 : 战神章鱼怪 左 右 左 盲目 右天天破窜
/// 4 : 1号赤月虎爆炸  10001 0
/// （这个第几条弱引导的顺序基本不可能改变了，缺了第三条）
/// 5 : 2号英灵刺
/// 6 : 3号物理爆炸
/// 7 : 4物攻物攻物攻
/// 8 : 5号雷电术
/// 9 : 6号四重冰惩
/// </summary>
public class NewbieGuideDisablePlayerSkillScript : NewbieGuideBaseScript
{
    /// <summary>
    /// The last argument, false, disables the skill that Params 0 to 2 select; the removal step
    /// passes true to undo it.
    /// </summary>
    protected override void Initialize()
    {
        MonoSingleton<UIBattleManager>.GetInstance().mainControl.SwitchNewbieGuideSkillEnable((uint)this.currentConf.Param[0], (uint)this.currentConf.Param[1], (uint)this.currentConf.Param[2], false);

        base.Initialize();

        CompleteHandler();
    }
}
