/*
 * Drives the processing factory's fusion screen, where input items, family contribution and money
 * are exchanged for an output item. Start asks the fusion manager for info, and the info response
 * stores the server's remaining fusion count and resets the exchange panel. Each change of the
 * chosen amount redraws costs against what the player owns, marking shortfalls in red. Confirm
 * checks the request with the manager before sending it, and a successful fusion stores the new
 * remaining count and redraws. Manager events are held from Awake to OnDestroy, so they still
 * arrive while the object is inactive.
 */
using UnityEngine;
using PkgData;
using Assets.Scripts.Common;
using PkgCS;

public class UIFamilyFactoryJuexingControl : MonoBehaviour
{
    bool _isRetry               = false;
    uint _leftFusionCnt         = 0;

    public UICommonExchangePanel        commonExchangePanel;
    public UICommonFusionItem[]         inputFusionItemArr;
    public UICommonFusionItem           outputFusionItem;
    public UILabel                      fusionLeftCntLabel;
    public UILabel                      contributionCostValLabel;
    public UILabel                      moneyCostValLabel;

    bool isFirstClick           = true;

    void Awake()
    {
        if(commonExchangePanel!=null)
        {
            commonExchangePanel.OnConfirmBtnClick = ConfirmFusion;
            commonExchangePanel.OnNumChange = NumberChangeHandler;
        }
        // Subscribed in Awake rather than OnEnable, so responses update this screen even while it
        // is hidden; OnDestroy removes the same four handlers.
        MonoSingleton<JuexingManager>.GetInstance().onFusionItemInfoSuccessEvent += OnFusionInfoSuccess;
        MonoSingleton<JuexingManager>.GetInstance().onFusionItemInfoErrorEvent += OnFusionInfoError;

        MonoSingleton<JuexingManager>.GetInstance().onFusionItemSuccessEvent += OnFusionSuccess;
        MonoSingleton<JuexingManager>.GetInstance().onFusionItemErrorEvent += OnFusionError; 
    }

    void OnDestroy()
    {
        MonoSingleton<JuexingManager>.GetInstance().onFusionItemInfoSuccessEvent -= OnFusionInfoSuccess;
        MonoSingleton<JuexingManager>.GetInstance().onFusionItemInfoErrorEvent -= OnFusionInfoError;

        MonoSingleton<JuexingManager>.GetInstance().onFusionItemSuccessEvent -= OnFusionSuccess;
        MonoSingleton<JuexingManager>.GetInstance().onFusionItemErrorEvent -= OnFusionError; 
    }

    void Start()
    {
        MonoSingleton<JuexingManager>.GetInstance().RequestFusionItemInfo();
    }

    public void RefreshFormulaInfo()
    {
        FamilyBuildBaseInfo buildingBaseInfo = MonoSingleton<FamilyMapManager>.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY);
        // Costs are read for the building's temporary level, the same level ConfirmFusion checks
        // against.
        uint buildingLevel = buildingBaseInfo.tmpLevel;

        // Stays zero when there is no exchange panel, so every cost then shows as zero.
        int currentNum = 0;
        if(commonExchangePanel!=null)
        {
            currentNum = commonExchangePanel.currentNum;
        }
        JuexingFusionItems[] inputItemArr = MonoSingleton<JuexingManager>.GetInstance().GetFusionInputItemConf();
        if(inputItemArr!=null && inputItemArr.Length>0)
        {
            for(int i=0;i<inputItemArr.Length;i++)
            {
                JuexingFusionItems tItem = inputItemArr[i];
                if(tItem!=null)
                {
                    uint baseItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(tItem.dwID);
                    
                    BaseItem inputBaseItem = new BaseItem(tItem.dwID, baseItemNum);

                    // Config items beyond the number of input slots are skipped and not shown.
                    if(i<inputFusionItemArr.Length)
                    {
                        inputFusionItemArr[i].RefreshContent(inputBaseItem, false);
                        
                        uint onceCostBaseNum = MonoSingleton<JuexingManager>.GetInstance().GetFusionInputItemNeedBase(tItem.dwID);
                        // Total need is the per-fusion cost times the chosen amount, e.g. cost 5
                        // and amount 3 gives 15.
                        uint needNum = onceCostBaseNum * (uint)currentNum;
                        string tLeftNumStr = needNum + "/" + baseItemNum;
                        if(needNum>baseItemNum)
                        {
                            // Red markup wraps only the needed number when stock is short, e.g. 15
                            // needed with 12 owned gives "[ff0000]15[-]/12".
                            tLeftNumStr = "[ff0000]" + needNum + "[-]/" + baseItemNum;
                        }

                        inputFusionItemArr[i].SetLeftNumTxt(tLeftNumStr);
                        inputFusionItemArr[i].SetNeedNumLabelTxt(string.Empty);
                    }
                }
            }
        }

        BaseItem outputItem = MonoSingleton<JuexingManager>.GetInstance().GetFusionOutputItem();
        if(outputItem!=null && outputFusionItem!=null)
        {
            outputFusionItem.RefreshContent(outputItem, false);

            uint leftOutputItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(outputItem.id);
            outputFusionItem.SetLeftNumTxt(leftOutputItemNum.ToString());
            // The output slot shows how many the player owns, with the chosen amount as its count.
            outputFusionItem.SetNeedNumLabelTxt(currentNum.ToString());
        }

        uint myConturibution = Singleton<FamilyManager>.GetInstance().belongInfo.myContruibution;
        uint needConturbution = MonoSingleton<JuexingManager>.GetInstance().GetNeedContibution(buildingLevel, (uint)currentNum);
        string tContuributionValStr = needConturbution + "/" + myConturibution;
        // Contribution reads needed over owned and turns red when the member's contribution falls
        // short.
        if(myConturibution<needConturbution)
        {
            tContuributionValStr = "[ff0000]" + needConturbution + "[-]/" + myConturibution;
        }
        contributionCostValLabel.text = tContuributionValStr;

        int money = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
        int needMoney = MonoSingleton<JuexingManager>.GetInstance().GetNeedMoney(buildingLevel, (uint)currentNum);
        string tMoneyValStr = needMoney.ToString();
        // Money shows only the amount needed, in red when the leader's money is lower.
        if(money<needMoney)
        {
            tMoneyValStr = "[ff0000]" + tMoneyValStr + "[-]";
        }
        moneyCostValLabel.text = tMoneyValStr;

        // Shows the chosen amount over the fusions left today, as given by the server.
        fusionLeftCntLabel.text = currentNum + "/" + _leftFusionCnt;
    }

    public void RefreshPanel()
    {
        if(null!= commonExchangePanel)
        {
            // The exchange panel is reset with the remaining fusion count before the costs are
            // redrawn from its current amount.
            commonExchangePanel.RefreshControl(0, (int)CalculateMaxCanFusion(), 0, 1);
        }
 
        RefreshFormulaInfo();
    }

    public uint CalculateMaxCanFusion()
    {
        // The limit is only the server's remaining count; stock, contribution and money are not
        // used to cap it.
        return _leftFusionCnt;
    }

    void NumberChangeHandler()
    {
        RefreshFormulaInfo();
    }

    void ConfirmFusion()
    {
        FamilyBuildBaseInfo buildingBaseInfo = MonoSingleton<FamilyMapManager>.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY);
        uint buildingLevel = buildingBaseInfo.tmpLevel;

        int currentNum = 0;
        if(commonExchangePanel!=null)
        {
            currentNum = commonExchangePanel.currentNum;
        }

        EJuexingErrorCodeDef tErrorCode = default(EJuexingErrorCodeDef);
        string tipStr = string.Empty;

        // CanFusionItem fills the error code and tip through ref; on failure only the tip is shown
        // and no request is sent.
        if(MonoSingleton<JuexingManager>.GetInstance().CanFusionItem(buildingLevel, (uint)currentNum, _leftFusionCnt, ref tErrorCode, ref tipStr))
        {
            MonoSingleton<JuexingManager>.GetInstance().RequestFusionItem((uint)currentNum);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(tipStr, null);
        }
    }

    void OnFusionInfoSuccess(CSExchangeInfoRsp res)
    {
        // The server sends back the remaining count, which then bounds the exchange panel in
        // RefreshPanel.
        _leftFusionCnt = res.wLeftTimes;

        RefreshPanel();
    }

    void OnFusionInfoError(int code)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("JuexingFusionInfoError", code), null, 1.5f, false);    
    }

    void OnFusionSuccess(CSExchangeItemRsp res)
    {
        // The count from the server replaces the local one before redrawing, so the panel shows
        // the amounts after the fusion.
        _leftFusionCnt = res.wLeftTimes;

        RefreshPanel();

        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("JuexingFusionSuccess"), null, 1.5f, false);    
    }

    void OnFusionError(int code)
    {
        // The error code is passed into the localized text so the tip can show it.
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("JuexingFusionError", code), null, 1.5f, false); 
    }
}
