// Stand-in for the Unity engine's Graphics: nothing is drawn; Blit keeps what it was last given
// (source, destination, material, pass).
namespace UnityEngine
{
    public static class Graphics
    {
        private static Texture s_LastSource;
        private static RenderTexture s_LastDestination;
        private static Material s_LastMaterial;
        private static int s_LastPass;

        public static void Blit(Texture source, RenderTexture dest)
        {
            Blit(source, dest, null, -1);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            s_LastSource = source;
            s_LastDestination = dest;
            s_LastMaterial = mat;
            s_LastPass = pass;
            if (mat != null)
            {
                mat.SetPass(pass < 0 ? 0 : pass);
            }
        }
    }
}
