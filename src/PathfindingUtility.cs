/// <summary>
/// Works out how far an actor may step. The maps carry no walk mesh or obstacles here, so the
/// whole step is allowed and the ground stays at the actor's height.
/// </summary>
public static class PathfindingUtility
{
    public static VInt3 Move(ActorRoot actor, VInt3 delta, out VInt groundY)
    {
        groundY = new VInt(actor.location.y + delta.y);
        return delta;
    }
}
