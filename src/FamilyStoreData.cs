/*
 * Loads the store level table from a binary resource once, at construction, and unloads the bin
 * right after reading it. It then joins each row with the upgrade costs and required family level
 * that FamilyConstDataManager holds for that level, giving one FamilyStoreInfoData per row. Level
 * lookups scan this joined list. After construction the raw array is used only for its length.
 */
using Assets.Scripts.Common;
using Object = UnityEngine.Object;
using PkgData;

/// <summary>
/// Per-level store row. The level and slot count come from the table; the upgrade costs come from
/// the build upgrade data and are all zero when no entry exists.
/// </summary>
public class FamilyStoreInfoData {
    public uint dwLevel;

    public uint dwUpNeedBP;

    public uint dwUpNeedTime;

    public uint dwUpNeedMoney;

    public uint dwMaintainMoney;

    public uint dwStoreSlotNum;

    public uint dwUpNeedFamilyLevel;
}

public class FamilyStoreDataManager : Singleton<FamilyStoreDataManager>
{
    #region Fields

    private FamilyStoreBaseData[] mCacheArr;
    private ListView<FamilyStoreInfoData> mStoreInfos = new ListView<FamilyStoreInfoData>();

    #endregion

    #region Ctor & Public Methods

    public FamilyStoreDataManager()
    {
        // The table is read into mCacheArr before the bin is unloaded, and nothing later in this
        // class reloads it.
        mCacheArr = Singleton<ResDataModule>.GetInstance().GetTdrData(typeof(FamilyStoreBaseData), "Family/FamilyStoreInfoData.bin") as FamilyStoreBaseData[];
        Singleton<ResDataModule>.GetInstance().UnloadGlobalDataBin("Family/FamilyStoreInfoData.bin");

        // Must run after mCacheArr is set, because it iterates that array.
        FixUpgradeData();
    }

    private void FixUpgradeData() {
        // Clearing first keeps the list one-to-one with mCacheArr. GetInfoDataByLevel depends on
        // this because it indexes mStoreInfos up to mCacheArr.Length.
        mStoreInfos.Clear ();
        for (int i = 0, icnt = mCacheArr.Length; i < icnt; i++) {
            FamilyStoreBaseData ori = mCacheArr[i];
            FamilyStoreInfoData target = new FamilyStoreInfoData();
            target.dwLevel = ori.dwLevel;
            target.dwStoreSlotNum = ori.dwStoreSlotNum;

			FamilyBuildUpgradeData upInfo = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((uint)PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_STORE, target.dwLevel);
            // A level with no upgrade entry gets zero costs instead of being skipped, so the list
            // keeps one entry per table row.
            if (upInfo == null) {
                target.dwUpNeedBP = 0;
                target.dwUpNeedTime = 0;
                target.dwUpNeedMoney = 0;
                target.dwMaintainMoney = 0;
            }
            else {
                target.dwUpNeedBP = upInfo.dwUpNeedBP;
                target.dwUpNeedTime = upInfo.dwUpNeedTime;
                target.dwUpNeedMoney = upInfo.dwUpNeedMoney;
                target.dwMaintainMoney = upInfo.dwMaintainMoney;
            }
            target.dwUpNeedFamilyLevel = Singleton<FamilyConstDataManager>.GetInstance().GetUpNeedFamilyLevelByBuildLevel(ori.dwLevel, (uint)PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_STORE);
			
            mStoreInfos.Add(target);
        }
    }
    /// <summary>
    /// Returns the row count, which equals the highest level only if levels run 1..N without gaps;
    /// for example, rows for levels 1 to 5 give 5.
    /// </summary>
    public int MaxStoreLevel()
    {
        return mCacheArr.Length;
    }

    public ListView<FamilyStoreInfoData> GetList()
    {
        return mStoreInfos;
    }
    
    /// <summary>
    /// Linear scan that returns the first entry whose dwLevel matches, or null when no row has that
    /// level.
    /// </summary>
    public FamilyStoreInfoData GetInfoDataByLevel(uint lev)
    {
        int cnt = mCacheArr.Length;
        FamilyStoreInfoData ret = null;
        for (int i = 0; i < cnt; i++)
        {
            FamilyStoreInfoData cur = mStoreInfos[i];
            if (cur.dwLevel == lev)
            {
                ret = cur;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// After this, mStoreInfos is null, so GetList returns null and any further level lookup
    /// throws.
    /// </summary>
    public override void Dispose()
    {
        mCacheArr = null;
		mStoreInfos.Clear ();
		mStoreInfos = null;
        base.Dispose();
    }


    #endregion
}
