// Stand-in for the Unity engine's CapsuleCollider: a capsule-shaped collider (the body of a battle
// actor). No physics runs; it keeps the values the code sets.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
    }
}
