namespace PkgCS
{
    /// <summary>The server's data of one activity.</summary>
    public class HydraActivityData
    {
        public uint dwActID;
    }

    /// <summary>One activity as the server lists it.</summary>
    public class HydraActivityInfo
    {
        public HydraActivityData stHydraActivityData;
    }
}
