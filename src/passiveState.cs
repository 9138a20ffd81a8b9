/// <summary>
/// The state a hero model is shown in on the shared maps (guild map, team map); the maps show
/// every player, their own and the others, in the god state (PASSIVE_TIANSHENG, passed as 3).
/// </summary>
public enum passiveState
{
    PASSIVE_TIANSHENG = 3,
}
