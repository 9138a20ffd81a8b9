// Stand-in for the Unity engine's UnityEngine.Events.UnityAction delegates: plain delegates
// without and with three arguments, as the game's events declare them.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}
