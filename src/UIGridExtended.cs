/// <summary>
/// A grid that tells its listeners when it has laid out its children.
/// </summary>
public class UIGridExtended : UIGrid
{
    public delegate void CompleteDelegate();

    public event CompleteDelegate CompleteEvent;

    /// <summary>The UIResourcesPool id of the cell prefab the grid is filled with.</summary>
    public int PrefabID;

    public override void Reposition()
    {
        base.Reposition();
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }
}
