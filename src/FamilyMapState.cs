/// <summary>
/// The guild map, once FamilyMapLoadingState has loaded it. The map's UI belongs to it and goes
/// when the state is left, and FamilyManager tells the map's manager to take the map down.
/// </summary>
public class FamilyMapState : BaseState
{
    public override void OnStateLeave()
    {
        // The map's manager takes the map down (FamilyMapManager.DestroySelf).
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().NotifyExitFamilyMapDestroy();
        if (UIFamilyManager.HasInstance())
        {
            UIFamilyManager.GetInstance().DestroySelf();
        }
    }
}
