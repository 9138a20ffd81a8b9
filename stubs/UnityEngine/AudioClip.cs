// Stand-in for the Unity engine's AudioClip: a blank clip that keeps only its length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
