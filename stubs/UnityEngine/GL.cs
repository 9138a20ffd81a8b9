// Stand-in for the Unity engine's GL immediate-mode drawing: nothing is drawn; it keeps the matrix
// stack depth, the viewport, and the vertices and material of the primitive last drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        public const int QUADS = 7;

        private static int s_MatrixDepth;
        private static bool s_Ortho;
        private static Rect s_Viewport;
        private static int s_Mode = -1;
        private static Vector2 s_TexCoord;
        private static readonly List<Vector3> s_Vertices = new List<Vector3>();
        private static readonly List<Vector2> s_TexCoords = new List<Vector2>();

        public static void PushMatrix()
        {
            s_MatrixDepth++;
        }

        public static void PopMatrix()
        {
            if (s_MatrixDepth > 0)
            {
                s_MatrixDepth--;
            }
            if (s_MatrixDepth == 0)
            {
                s_Ortho = false;
            }
        }

        /// <summary>Sets an orthographic projection with 0..1 on both axes.</summary>
        public static void LoadOrtho()
        {
            s_Ortho = true;
        }

        public static void Viewport(Rect pixelRect)
        {
            s_Viewport = pixelRect;
        }

        /// <summary>Starts a new primitive of the given mode; its vertices replace the last ones.</summary>
        public static void Begin(int mode)
        {
            s_Mode = mode;
            s_Vertices.Clear();
            s_TexCoords.Clear();
        }

        public static void End()
        {
            s_Mode = -1;
            lastVertices = s_Vertices.ToArray();
            lastMaterial = Material.s_Active;
            lastViewport = s_Viewport;
        }

        /// <summary>The corners of the primitive last drawn.</summary>
        public static Vector3[] lastVertices { get; private set; }

        /// <summary>The material whose pass was set when the last primitive was drawn.</summary>
        public static Material lastMaterial { get; private set; }

        /// <summary>The viewport the last primitive was drawn in.</summary>
        public static Rect lastViewport { get; private set; }

        /// <summary>The texture coordinate given to the vertices that follow.</summary>
        public static void TexCoord2(float x, float y)
        {
            s_TexCoord = new Vector2(x, y);
        }

        public static void Vertex3(float x, float y, float z)
        {
            s_Vertices.Add(new Vector3(x, y, z));
            s_TexCoords.Add(s_TexCoord);
        }
    }
}
