/// <summary>
/// The guild map, once FamilyMapLoadingState has loaded it. The map's UI belongs to it and goes
/// when the state is left.
/// </summary>
public class FamilyMapState : BaseState
{
    public override void OnStateLeave()
    {
        if (UIFamilyManager.HasInstance())
        {
            UIFamilyManager.GetInstance().DestroySelf();
        }
    }
}
