namespace PkgData
{
    /// <summary>A row of the constants table: a key and its value.</summary>
    public class ConstantValueConf
    {
        public PkgCS.CONF_CONSTANT_VALUE_ID_MACRO eKey;
        public uint dwValue;
    }
}
