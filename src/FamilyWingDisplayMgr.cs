using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// Shows a role's guild wing in its cloak slot; orgCloakPartId keeps the cloak the wing replaced.
/// Knows which avatar part shows which wing quality (the wing table).
/// </summary>
public class FamilyWingDisplayMgr : Singleton<FamilyWingDisplayMgr>
{
    /// <summary>The avatar slot a wing is shown in (the cloak).</summary>
    public const int WingSlot = 8;

    /// <summary>The cloak part of the shown leader before its guild wing was put in its place.</summary>
    public static int orgCloakPartId;

    /// <summary>Whether an avatar part is one of the guild wings.</summary>
    public bool IsWingId(long partId)
    {
        return partId > 0 && GetQualityOfWingId((uint)partId) > 0;
    }

    /// <summary>The quality a wing part shows, 0 if the part is no wing.</summary>
    public uint GetQualityOfWingId(uint partId)
    {
        WingsMainData[] rows = Singleton<FamilyWingDataLoader>.GetInstance().GetMainDataConfigs();
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].dwPerformance == partId)
            {
                return rows[i].dwRank;
            }
        }
        return 0;
    }

    /// <summary>The avatar part of a quality's wing, 0 if the quality is not in the table.</summary>
    public uint GetWingIdOfQuality(uint quality)
    {
        WingsMainData data = Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(quality);
        return data == null ? 0 : data.dwPerformance;
    }

    /// <summary>The shown name of a quality's wing (empty if the quality is not in the table).</summary>
    public string GetWingNameByQuality(uint quality)
    {
        WingsMainData data = Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(quality);
        return data == null ? string.Empty : Localization.instance.Get(data.szName);
    }

    /// <summary>Whether the whole team sees a wing of this quality, not only its owner.</summary>
    public bool IsEveryOneVisiable(uint quality)
    {
        WingsMainData data = Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(quality);
        return data != null && data.bEveryOneVisible != 0;
    }

    /// <summary>Takes the wing (or cloak) off the leader's look.</summary>
    public void CleanLeaderCloakInfo()
    {
        SetLeaderCloak(0);
    }

    /// <summary>Gives the leader back the cloak it wore before the wing.</summary>
    public void BackToOrgLeaderCloakInfo()
    {
        SetLeaderCloak((ushort)orgCloakPartId);
    }

    /// <summary>Puts a part in the leader's cloak slot.</summary>
    public void SetLeaderCloak(ushort partId)
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        if (leader == null || leader.avtInfo == null || leader.avtInfo.Config == null || leader.avtInfo.Config.Length <= WingSlot || leader.avtInfo.Config[WingSlot] == null)
        {
            return;
        }
        leader.avtInfo.Config[WingSlot].partID = partId;
    }
}
