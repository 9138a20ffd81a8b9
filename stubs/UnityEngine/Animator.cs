// Stand-in for the Unity engine's Animator: plays nothing; the game only switches it on and off,
// which Behaviour.enabled keeps.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
