namespace PkgCS
{
    /// <summary>
    /// General result codes of server replies (iResult) that any request may get; the number is
    /// this client's own.
    /// </summary>
    public enum GAMEERROR_DEF
    {
        /// <summary>The request repeats one already carried out (e.g. putting on the wing worn).</summary>
        MSG_ERROR_REPEAT_OPERATION = 10001
    }
}
