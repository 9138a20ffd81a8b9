/*
 * Manages wing-item fusion for the family wings hall. Init loads the hall and formula configs,
 * then asks the server for the remaining fusion counts. ResponseInitInfo stores those counts, sets
 * hasInitInfo and raises onInitInfoSuccess. Each fusion request is first checked against the
 * cached count, then sent to the server. The one shared response handler updates the count,
 * removes the consumed inputs and adds the returned items to the backpack, then raises the success
 * or fail event.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

public class FamilyWingItemFusionMgr : MonoSingleton<FamilyWingItemFusionMgr>
{
    /// <summary>
    /// Holds the remaining fusion counts for each kind. The server fills them at init and they are
    /// updated after each successful fusion.
    /// </summary>
    public class FWingItemFusionInfo
    {
        public uint BaseFusionLeft;
        public uint AdvancedFusionLeft;
    }

    /// <summary>
    /// Created once in Init. GetFusionInfo hands out this same object, so callers see later updates
    /// to the counts.
    /// </summary>
    private FWingItemFusionInfo fusionInfo;
    private WingsHallData[] wingItemFusionBaseArr;
    /// <summary>
    /// Entries are read by position: entry 0 is the base formula and entry 1 is the advanced one.
    /// </summary>
    private WingsFusionFormulaData[] wingItemFusionFormulaArr;
    private FamilyWingDataLoader wingDataLoader;

    public delegate void VoidDelegate();
    public delegate void VoidParamIntDelegate(int code);

    public event VoidDelegate onInitInfoSuccess;
    public event VoidParamIntDelegate onFusionSuccess;
    public event VoidParamIntDelegate onFusionFail;

    /// <summary>
    /// Becomes true only after a successful init-info response. A failed or unmatched response
    /// leaves it false.
    /// </summary>
    public bool hasInitInfo { get; private set; }

    /// <summary>
    /// Each config set is loaded before it is fetched. The counts stay at zero in the new info
    /// object until the server reply fills them.
    /// </summary>
    protected override void Init()
    {
        wingDataLoader = Singleton<FamilyWingDataLoader>.GetInstance();
        wingDataLoader.LoadItemFusionBaseConfigs();
        wingItemFusionBaseArr = wingDataLoader.GetItemFusionBaseConfigs();
        wingDataLoader.LoadItemFusionFormulaConfigs();
        wingItemFusionFormulaArr = wingDataLoader.GetItemFusionFormulaConfigs();
        hasInitInfo = false;
        fusionInfo = new FWingItemFusionInfo();
        RequestForInitInfo();
    }

    public FWingItemFusionInfo GetFusionInfo() 
    {
        return fusionInfo;
    }

    public WingsHallData[] GetWingItemFusionBaseArr()
    {
        return wingItemFusionBaseArr;
    }

    /// <summary>
    /// Returns the first hall config whose dwHallLvl equals the wings hall's current level, e.g.
    /// level 3 picks the first entry with dwHallLvl 3. It returns null when the array is null or
    /// nothing matches.
    /// </summary>
    public WingsHallData GetCurrentItemFusionBaseConf()
    {
        if (wingItemFusionBaseArr != null)
        {
            for (int i = 0; i < wingItemFusionBaseArr.Length; ++i)
            {
                if (wingItemFusionBaseArr[i].dwHallLvl == GetCurrentBuildingLevel())
                {
                    return wingItemFusionBaseArr[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same search, but keyed on the building's tmpLevel instead of its level.
    /// </summary>
    public WingsHallData GetCurrentItemFusionBaseConfByTmpLevel()
    {
        if (wingItemFusionBaseArr != null)
        {
            for (int i = 0; i < wingItemFusionBaseArr.Length; ++i)
            {
                if (wingItemFusionBaseArr[i].dwHallLvl == GetCurrentBuildingTmpLevel())
                {
                    return wingItemFusionBaseArr[i];
                }
            }
        }
        return null;
    }

    public WingsFusionFormulaData[] GetWingItemFusionFormulaArr()
    {
        return wingItemFusionFormulaArr;
    }

    public WingsFusionFormulaData GetBaseFormulaConf()
    {
        if (wingItemFusionFormulaArr != null && wingItemFusionFormulaArr.Length > 0 && wingItemFusionFormulaArr[0] != null)
        {
            return wingItemFusionFormulaArr[0];
        }
        return null;
    }

    public WingsFusionFormulaData GetAdvancedFormulaConf()
    {
        if (wingItemFusionFormulaArr != null && wingItemFusionFormulaArr.Length > 1 && wingItemFusionFormulaArr[1] != null)
        {
            return wingItemFusionFormulaArr[1];
        }
        return null;
    }

    /// <summary>
    /// True when the id is the input or the output of any non-null formula entry.
    /// </summary>
    public bool IsWingFusionItem(uint itemId)
    {
        for (int i = 0; i < wingItemFusionFormulaArr.Length; ++i)
        {
            if (wingItemFusionFormulaArr[i] != null)
            {
                if (wingItemFusionFormulaArr[i].dwInID == itemId || wingItemFusionFormulaArr[i].dwOutID == itemId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public uint GetCurrentBuildingLevel()
    {
        // Both level reads take the wings hall entry from the map manager's building info.
        FamilyBuildBaseInfo info = FamilyMapManager.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL);
        return info.level;
    }

    public uint GetCurrentBuildingTmpLevel()
    {
        FamilyBuildBaseInfo info = FamilyMapManager.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL);
        return info.tmpLevel;
    }

    /// <summary>
    /// Compares against the locally cached count, e.g. BaseFusionLeft 2 with times 3 fails and sets
    /// outErrReason to the localized error. On success outErrReason is left untouched.
    /// </summary>
    public bool CanBaseFusion(uint times, ref string outErrReason)
    {
        if (fusionInfo.BaseFusionLeft < times)
        {
            outErrReason = Localization.instance.Get("FWING_ITEM_FUSION_ERR_TIMES");
            return false;
        }
        return true;
    }

    public bool CanAdvancedFusion(uint times, ref string outErrReason)
    {
        if (fusionInfo.AdvancedFusionLeft < times)
        {
            outErrReason = Localization.instance.Get("FWING_ITEM_FUSION_ERR_TIMES");
            return false;
        }
        return true;
    }

    public void RequestForInitInfo()
    {
        var cspkg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_GET_WING_FUSION_INFO);
        SSNetwork.GetInstance().SendCSMsg(ref cspkg, ResponseInitInfo);
    }

    /// <summary>
    /// Ignores results that are not a success, carry another command id, or have a nonzero
    /// nRetCode. Only when all checks pass are both counts stored and onInitInfoSuccess raised.
    /// </summary>
    public void ResponseInitInfo(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_FAMILY_GET_WING_FUSION_INFO_RSP)
        {
            CSFusionWingsInfoRsp rspInfo = msg.stBody.stCSFusionWingsInfoRsp;
            if (rspInfo.nRetCode == 0)
            {
                fusionInfo.BaseFusionLeft = rspInfo.wALeftTimes;
                fusionInfo.AdvancedFusionLeft = rspInfo.wBLeftTimes;
                hasInitInfo = true;
                if (onInitInfoSuccess != null)
                {
                    onInitInfoSuccess();
                }
            }
        }
    }

    /// <summary>
    /// Sends only when the local count check passes; otherwise outErrReason carries the reason and
    /// nothing is sent. The number of fusions goes into the request as a byte.
    /// </summary>
    public void RequestDoBaseFusion(uint times, ref string outErrReason)
    {
        if (CanBaseFusion(times, ref outErrReason))
        {
            var msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_FUSION_ITEM);
            CSFusionWingsItemReq reqInfo = msg.stBody.stCSFusionWingsItemReq;
            reqInfo.bFusionType = (byte)FWING_ITEM_FUSION_TYPE.FWING_FUSION_BASE;
            reqInfo.bFusionTimes = (byte)times;
            SSNetwork.GetInstance().SendCSMsg(ref msg, ResponseBaseFusion);
        }
    }

    public void RequestDoAdvancedFusion(uint times, ref string outErrReason)
    {
        if (CanAdvancedFusion(times, ref outErrReason))
        {
            var msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_FUSION_ITEM);
            CSFusionWingsItemReq reqInfo = msg.stBody.stCSFusionWingsItemReq;
            reqInfo.bFusionType = (byte)FWING_ITEM_FUSION_TYPE.FWING_FUSION_ADVANCED;
            reqInfo.bFusionTimes = (byte)times;
            // Advanced requests share the base response handler, which branches on the fusion type
            // echoed back in the reply.
            SSNetwork.GetInstance().SendCSMsg(ref msg, ResponseBaseFusion);
        }
    }

    /// <summary>
    /// On a zero nRetCode, updates the matching remaining count from wLeftTimes, adjusts the
    /// backpack, and raises onFusionSuccess with the fusion type. A nonzero nRetCode raises
    /// onFusionFail with that code instead.
    /// </summary>
    public void ResponseBaseFusion(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_FAMILY_FUSION_ITEM_RSP)
        {
            CSFusionWingsItemRsp rspInfo = msg.stBody.stCSFusionWingsItemRsp;
            if (rspInfo.nRetCode == 0)
            {
                BackpackManager backpacMgr = BackpackManager.GetInstance();
                WingsFusionFormulaData formulaData = null;
                if (rspInfo.bFusionType == (byte)FWING_ITEM_FUSION_TYPE.FWING_FUSION_BASE)
                {
                    fusionInfo.BaseFusionLeft = rspInfo.wLeftTimes;
                    formulaData = GetBaseFormulaConf();
                }
                else if (rspInfo.bFusionType == (byte)FWING_ITEM_FUSION_TYPE.FWING_FUSION_ADVANCED)
                {
                    fusionInfo.AdvancedFusionLeft = rspInfo.wLeftTimes;
                    formulaData = GetAdvancedFormulaConf();
                }

                // Consumed input is the per-fusion count times the number of fusions, e.g.
                // dwInCount 3 and bFusionTimes 2 removes 6 of dwInID. An unknown fusion type
                // leaves formulaData null, so nothing is removed.
                if (formulaData != null)
                {
                   backpacMgr.RemoveBaseItem(formulaData.dwInID, formulaData.dwInCount * rspInfo.bFusionTimes);
                }

                // Only the first dwItemCount entries are read, and entries of any type other than
                // GOODS_TYPE_ITEM are skipped.
                for (int i = 0; i < rspInfo.dwItemCount; ++i)
                {
                    if (rspInfo.astItemList[i] != null && rspInfo.astItemList[i].wType == (ushort)GoodsType.GOODS_TYPE_ITEM)
                    {
                        BaseItem item = BaseGoodsUtil.CreateBaseItem(rspInfo.astItemList[i].stGoodsInfo.stItem.dwId, rspInfo.astItemList[i].stGoodsInfo.stItem.dwNum);
                        backpacMgr.AddBaseItem(item);
                    }
                }

                if (onFusionSuccess != null)
                {
                    onFusionSuccess(rspInfo.bFusionType);
                }
            }
            else
            {
                if (onFusionFail != null)
                {
                    onFusionFail(rspInfo.nRetCode);
                }
            }
        }
    }
}
