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

    /// <summary>The stars won in a dungeon (0: not cleared).</summary>
    public byte GetDungeonStar(ushort dungeonID)
    {
        byte star;
        return mDungeonStars.TryGetValue(dungeonID, out star) ? star : (byte)0;
    }

    /// <summary>Whether the dungeon was cleared (won with at least one star).</summary>
    public bool IsDungeonPassed(ushort dungeonID)
    {
        return GetDungeonStar(dungeonID) > 0;
    }

    /// <summary>The stars won in the dungeon at that place (area, group, place in group, difficulty).</summary>
    public byte GetDungeonStar(ushort area, byte group, byte groupIndex, byte difficulty)
    {
        PkgData.DungeonInfo info = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo(area, group, groupIndex, difficulty);
        return info == null ? (byte)0 : GetDungeonStar(info.wID);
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
