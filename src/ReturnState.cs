/// <summary>
/// The AI state in which an actor goes back to its place after a normal attack; CompleteEvent is
/// raised when it is back, which ends the attack.
/// </summary>
public class ReturnState
{
    public delegate void CompleteDelegate();

    public event CompleteDelegate CompleteEvent;

    /// <summary>The actor is back at its place.</summary>
    public void Complete()
    {
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }
}
