namespace PkgData
{
    /// <summary>One notice of my guild: its text and when it was posted (seconds since 1970).</summary>
    public class FamilyNoticeInfo
    {
        public string content;
        public uint time;
    }
}
