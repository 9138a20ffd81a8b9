using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>The role's progress in the dungeons: the stars won in each dungeon cleared.</summary>
public class DungeonSerialize
{
    private static DungeonSerialize sSerialize = new DungeonSerialize();

    private Dictionary<ushort, byte> mDungeonStars = new Dictionary<ushort, byte>();

    public static DungeonSerialize GetSerialize()
    {
        return sSerialize;
    }

    /// <summary>Asks the server for the progress; the answer replaces what is known.</summary>
    public void RequestDugeonAreaInfoData()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DUNGEON_AREA_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnDungeonAreaInfoRes);
    }

    private void OnDungeonAreaInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CSCMD_DUNGEON_AREA_INFO_RES
            || msg.stBody.stCSDungeonAreaInfoRes == null || msg.stBody.stCSDungeonAreaInfoRes.iResult != 0)
        {
            return;
        }
        mDungeonStars.Clear();
        CSDungeonStar[] dungeons = msg.stBody.stCSDungeonAreaInfoRes.astDungeon;
        for (int i = 0; i < dungeons.Length; i++)
        {
            if (dungeons[i] != null)
            {
                mDungeonStars[dungeons[i].wDungeonID] = dungeons[i].bStar;
            }
        }
    }
}
