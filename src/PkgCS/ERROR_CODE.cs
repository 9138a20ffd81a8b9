namespace PkgCS
{
    /// <summary>Result codes of server replies.</summary>
    public enum ERROR_CODE
    {
        ERRCODE_SUCCESS = 0
    }
}
