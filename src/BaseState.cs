/// <summary>
/// A root state of the game; see StateMachine.
/// </summary>
public class BaseState
{
    public virtual void OnStateEnter()
    {
    }

    public virtual void OnStateLeave()
    {
    }
}
