using Assets.Scripts.Common;

/// <summary>
/// The team map, once TeamPveMapLoadingState has loaded it. The map's UI belongs to it and goes
/// when the state is left. The map itself (TeamPveMapManager) stays while the player is away
/// fighting a small monster; it goes at the map's end (TeamPVEManager.onBattleEnd) or when another
/// team map is entered.
/// </summary>
public class TeamPveMapState : BaseState
{
    public override void OnStateLeave()
    {
        if (UITeamPveManager.HasInstance())
        {
            UITeamPveManager.GetInstance().DestroySelf();
        }
    }
}
