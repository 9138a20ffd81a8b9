// Stand-in for the Unity engine's RenderTexture: a texture kept only for its size and format;
// temporary textures come from a pool and go back to it when released.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Free = new List<RenderTexture>();

        public int depth;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>A released texture of the same size, depth and format, or a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            for (int i = 0; i < s_Free.Count; i++)
            {
                RenderTexture rt = s_Free[i];
                if (rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format)
                {
                    s_Free.RemoveAt(i);
                    return rt;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_Free.Contains(temp))
            {
                s_Free.Add(temp);
            }
        }
    }
}
