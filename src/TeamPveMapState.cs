using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The team map, once TeamPveMapLoadingState has loaded it. The map's UI belongs to it and goes
/// when the state is left. The map itself (TeamPveMapManager) stays while the player is away
/// fighting a small monster; it goes at the map's end (TeamPVEManager.onBattleEnd) or when another
/// team map is entered. The leader's model, which stood on the map, is kept (put back under its
/// manager, as the guild map does) so it is there when the map or the hall comes back.
/// </summary>
public class TeamPveMapState : BaseState
{
    public override void OnStateLeave()
    {
        GameObject leader = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO;
        if (leader != null)
        {
            leader.transform.parent = MonoSingleton<LeaderCharacterManager>.GetInstance().transform;
        }
        if (UITeamPveManager.HasInstance())
        {
            UITeamPveManager.GetInstance().DestroySelf();
        }
    }
}
