// Stand-in for the Unity engine's SkinnedMeshRenderer: nothing is drawn; it keeps the skinning and
// shadow settings the code sets.
namespace UnityEngine
{
    public enum SkinQuality
    {
        Auto = 0,
        Bone1 = 1,
        Bone2 = 2,
        Bone4 = 4
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen;
        public SkinQuality quality = SkinQuality.Auto;
        public bool castShadows = true;
        public bool receiveShadows = true;
    }
}
