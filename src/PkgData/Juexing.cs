namespace PkgData
{
    /// <summary>A row of the awakening main config: a key and its value.</summary>
    public class JuexingMainConf
    {
        public PkgCS.JUEXING_MAIN_CONTROL_DATA eKey;
        public uint dwValue;
    }
}
