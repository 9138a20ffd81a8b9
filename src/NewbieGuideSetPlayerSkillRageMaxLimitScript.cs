/*
 * Limits how much rage the AI of selected player actors may build, then completes the step at
 * once. Initialize requires a UIBattleManager instance, walks BattleManager.Players, and sets
 * maxRagePercent on the AIBehaviors of each actor that CheckEnable accepts. Without the UI
 * manager, it reports Error.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideSetPlayerSkillRageMaxLimitScript : NewbieGuideBaseScript
{	
	public NewbieGuideSetPlayerSkillRageMaxLimitScript()
	{}
	
	protected override void Initialize()
	{
		if(MonoSingleton<UIBattleManager>.HasInstance())
		{
			ListView<Actor> tmpPlayerList = MonoSingleton<BattleManager>.GetInstance().Players;
			
            if (tmpPlayerList != null)
            {
                int tmpActorCount = tmpPlayerList.Count;
                for (int i = 0; i < tmpActorCount; i++)
                {
                    Actor tmpActor = tmpPlayerList[i];

                    if (null != tmpActor && CheckEnable(tmpActor))
                    {
                        AIBehaviors tmpAIBehaviors = tmpActor.AIBehaviors;

                        if (null != tmpAIBehaviors)
                        {
                            // Param[0] is a whole percentage, so 75 becomes 0.75.
                            tmpAIBehaviors.maxRagePercent = currentConf.Param[0] / 100f;
                        }
                    }
                }
            }

			base.Initialize();
			CompleteHandler();
		}
		else
		{
			Error("NewbieGuideSetPlayerSkillRageMaxLimitScript不在战斗中");
		}
	}
	
	/// <summary>
	/// Param[1] selects the actors: 0 takes all of them, 1 takes only the leader, and 2 takes only
	/// non-leaders whose CharacterInfo data wID equals Param[2]. Any other value takes none.
	/// </summary>
	private bool CheckEnable(Actor actor)
	{
        if (null == actor)
        {
            return false;
        }

		if(currentConf.Param[1] == 0)
		{
			return true;
		}
		else if(currentConf.Param[1] == 1)
		{
			if(actor.isLeader)
			{
				return true;
			}
		}
		else if(currentConf.Param[1] == 2)
		{
			if(!actor.isLeader)
			{
				if (actor.CharacterInfo != null && actor.CharacterInfo.data != null && actor.CharacterInfo.data.wID == currentConf.Param[2])
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
