namespace PkgCS
{
    /// <summary>How long a bought avatar item is kept (sent as AvatarBuyInfo.dwTimeType).</summary>
    public enum AVATARBUYTYPE
    {
        /// <summary>Not chosen (the item is not being bought).</summary>
        AVATARBUYTYPE_NONE = 0,
        AVATARBUYTYPE_7DAY = 1,
        AVATARBUYTYPE_30DAY = 2,
        AVATARBUYTYPE_FOREVER = 3,
    }
}
