namespace PkgCS
{
    /// <summary>A position in a shared map, in thousandths of a unit.</summary>
    public class ScenePos
    {
        public int x;
        public int y;
        public int z;
    }
}
