namespace PkgData
{
    /// <summary>
    /// One row of the role voice table (Resources/Config/RoleVoice.txt): the voice a character
    /// (by its CharacterData.dwID) speaks with, and the name shown for it.
    /// </summary>
    public class RoleVoiceData
    {
        public uint dwID;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
    }
}
