using Assets.Scripts.Common;
using PkgCS;

/// <summary>The runes the role has put on.</summary>
public class RuneMgr : Singleton<RuneMgr>
{
    /// <summary>The runes put on, as the login reply gave them (null before).</summary>
    public CSPutOnRuneInfoList putOnRuneList;

    public void InitPutOnRune(CSPutOnRuneInfoList list)
    {
        putOnRuneList = list;
    }
}
