/// <summary>
/// A grid that tells its listeners when it has laid out its children.
/// </summary>
public class UIGridExtended : UIGrid
{
    public delegate void CompleteDelegate();

    public event CompleteDelegate CompleteEvent;

    public override void Reposition()
    {
        base.Reposition();
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }
}
