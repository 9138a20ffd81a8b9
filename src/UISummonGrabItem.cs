/*
 * One opponent row on the chip grab list. Refresh stores the opponent's open ID and role ID and
 * draws the name, power, chance text and role cells. Pressing grab records the name in
 * SummonBeastManager, locks the screen and sends a rob request for the manager's current chip
 * item. The response handler unregisters itself, unlocks the screen and cancels the no-response
 * timer. It then either stores the result in the manager and refreshes the result panel, or shows
 * a localized tip for the error code. The result panel's close event also unregisters the response
 * handler.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgData;
using PkgCS;

public class UISummonGrabItem : MonoBehaviour
{
    public UIGridExtended roleGridList;
    public UILabel nameLable;
    public UILabel power;
    public UIEventListener grabBtn;
    public UILabel probility;
    public UIActorDetailCommonInfo[] detailInfoList;

    private byte[] openId;
    private ulong roleId;

    /// <summary>
    /// Sent as chNewBieFlag (1 or 0) with the next request, and reset to false when any response
    /// arrives.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public bool isNewbieGuide = false;
    /// <summary>
    /// Resource id of the last role with bRoleType 1 that Refresh drew, copied to the manager when
    /// a request is sent. Refresh does not reset it, so it keeps an older value if a new opponent
    /// has no such role.
    /// </summary>
    uint characterResId;

    /// <summary>
    /// Seconds to wait for the rob response before HandleRobNoResponse shows a tip that the request
    /// may have failed.
    /// </summary>
    float errorHandleTime = 10f;

    void Awake()
    {
        grabBtn.onClick = GrabHandle;
    }

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed row no longer reacts when
        // the result panel closes.
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.CloseGrabEvent += OnCloseResultPanel;
    }

    void OnDestroy()
    {
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.CloseGrabEvent -= OnCloseResultPanel;
    }
	
    public void Refresh(RoleInfo4SummonChipRob opponent, string probility_ , bool bNpc = false)
    {
        // Power is the fight value divided by 10 with integer division, so 12345 shows as 1234.
        power.text = (opponent.dwFightValue / 10).ToString();
        nameLable.text = StringHelper.BytesToString(opponent.szRoleName);

        probility.text = probility_;
        // These two values identify the target in StartGrabPlayer's request, so Refresh must run
        // before a grab.
        openId = opponent.szOpenID;
        roleId = opponent.ullRoleID;

        if (detailInfoList == null)
            return;

        RoleListSimpleDetail[] roles = opponent.astRoleList;
        if (roles == null) { return; }

        for (int i = 0; i < detailInfoList.Length; ++i )
        {
            UIActorDetailCommonInfo cell = detailInfoList[i];
            if (cell == null)
                continue;
            if (i < opponent.wRoleNum)
            {
                // A null role entry leaves its cell as it was.
                if(roles[i] == null){continue;}
                if (roles[i].dwResID == 0)
                {
                    cell.gameObject.SetActive(false);
                    continue;
                }
                cell.gameObject.SetActive(true);
                // For type 1 roles, the quality comes from CharacterDataManager and the star is 0;
                // if that data is missing, the cell is activated but keeps its old content. Type 0
                // roles use dwStar narrowed to ushort. Any other type is activated without a
                // refresh.
                if (roles[i].bRoleType == 1)
                {
                    CharacterData data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(roles[i].dwResID);
                    if (data != null)
                    {
                        Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(roles[i].dwResID, roles[i].dwLevel, 0, (ushort)data.bQuality, null, 1u, roles[i].dwAwakeLv);
                        characterResId = roles[i].dwResID;
                        cell.RefreshCharacter(character, 0u);
                    }
                }
                if (roles[i].bRoleType == 0)
                {
                    Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(roles[i].dwResID, roles[i].dwLevel, 0, (ushort)roles[i].dwStar, null, 1u, roles[i].dwAwakeLv);
                    cell.RefreshCharacter(character, 0u);
                }
            }

            else
            {
                cell.gameObject.SetActive(false);
            }
        }
        roleGridList.Reposition();
    }

    /// <summary>
    /// Builds a leader character from the attribute pile. Equipment, magic weapon and leader info
    /// are refreshed only if creation returned a character, and pile.astInfo is passed by reference
    /// to each call.
    /// </summary>
    private Character FormatTargetLeader(ulong code, RoleAttrPile pile, string roleName)
    {
        Character target = MonoSingleton<CharacterManager>.GetInstance().CreateLeaderCharacter(code, roleName, pile.dwNum, ref pile.astInfo);
        if (target != null)
        {
            MonoSingleton<CharacterManager>.GetInstance().RefreshEquipmentAndMagicWeapon(target, target.EquipmentList, ref pile.astInfo, true);
            MonoSingleton<LeaderCharacterManager>.GetInstance().RefreshLeaderInfo(target, pile, false);
        }

        return target;
    }


    /// <summary>
    /// The screen lock taken here is released in the response handler.
    /// </summary>
    void GrabHandle(GameObject go)
    {
        MonoSingleton<SummonBeastManager>.GetInstance().grabRoleName = nameLable.text;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
        StartGrabPlayer();
    }

    public void StartGrabPlayer()
    {
        // The handler is registered before sending so the response is not missed. It is removed
        // when a response arrives or when the result panel closes.
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.kCSDoRobSummonBeastChipRes, OnHandleGrabPlayerReslut);
        // Clearing this flag makes the fail panel's back button return to the grab panel instead
        // of the mail view.
        MonoSingleton<SummonBeastManager>.GetInstance().bMailGrab = false;
        CSPKG pkg = ssProtocolUtility.BuildCSPKG(CSCMDID.kCSDoRobSummonBeastChipReq);
        if (pkg == null) return;
        
        CSDoRobSummonBeastChipReq req =  pkg.stBody.stCSDoRobSummonBeastChipReq;
        if (req == null) return;
        req.szOpenID = openId;
        req.ullRoleID = roleId;
        req.dwSummonChipItemID = MonoSingleton<SummonBeastManager>.GetInstance().summonChipItemID;
        req.bRobType = 1; //抢碎片类型， 1--抢碎片， 2--抢碎片代币

        req.chNewBieFlag = (sbyte)(isNewbieGuide ? 1 : 0);

        MonoSingleton<SummonBeastManager>.GetInstance().characterResId = characterResId;

        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, null);

        // Starts the no-response timer; the response handler removes it.
        MonoSingleton<Scheduler>.GetInstance().AddTimer(errorHandleTime, false, HandleRobNoResponse);
    }

    void OnHandleGrabPlayerReslut(CSMsgResult result, CSPKG msg)
    {
        // The handler unregisters itself on every response, so each grab must register it again.
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.kCSDoRobSummonBeastChipRes, OnHandleGrabPlayerReslut);
        isNewbieGuide = false;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(HandleRobNoResponse);

        // Counts as a response only when the transport succeeded, a message arrived and its
        // command id is the rob response. Anything else goes to GrabResponeceFail.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.kCSDoRobSummonBeastChipRes)
        {
            CSDoRobSummonBeastChipRes res = msg.stBody.stCSDoRobSummonBeastChipRes;
            if (res == null)
            {
                GrabResponeceFail();
                return;
            }

            // On success, the manager stores the response and the grab counts, the result panel
            // refreshes, and the grab label shows "current/total", such as "3/5".
            if (res.iResult == 0)
            {
                MonoSingleton<SummonBeastManager>.GetInstance().grabRes = res;
                MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes = res.stRobSummonBeastChipInfo.iDoRobTimes;
                MonoSingleton<SummonBeastManager>.GetInstance().totalGrabTimes = res.stRobSummonBeastChipInfo.iDoRobMaxTimes;
                Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.Refresh();

                if (Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.summonGrabInfo != null &&
                    Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.summonGrabInfo.grabOtherLable != null)
                {
                    Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.summonGrabInfo.grabOtherLable.text = 
                        MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes.ToString() + "/" + MonoSingleton<SummonBeastManager>.GetInstance().totalGrabTimes;
                } 

                MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.SUMMONBEAST_GRAB_SUCCESS);
            }
            else if (res.iResult == 11003) // 对方防卫中
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("ROB_ENEMY_DEFENCE"), null);
            }
            else if (res.iResult == 11004) // 今日抢夺次数达上限
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("MAX_ROBED_TIME"), null);
            }
            else if (res.iResult == 11005) // 没有抢夺碎片
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NO_SUMMON_CHIP"), null);
            }
            else if (res.iResult == 11006)// 抢夺失败
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CHIP_ROB_FAIL"), null);
            }
            else if (res.iResult == 11008)//您正在抢夺其他玩家，请等待本次完成==
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("GRABING"), null);
            } 
            else if (res.iResult == 11007) //召唤兽信息发生变化，碎片抢夺将关闭一段时间
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SUMMONBEAST_BAN_TIME"), null);
            }
            else if (res.iResult == 11009)//对该召唤兽的碎片抢夺已达次数上限
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SUMMONCHIP_MAX_ROB_TIMES"), null);
            }
            else if (res.iResult == 10019) //功能没有开启
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FUNNOTOPEN"), null);
            }
            else if (res.iResult == 10900)// 玩家在副本中无法进行此操作
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
            }
            else
            {
               MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NETWORK_RESPONSE_FAIL"), null);
            }
        }
        else
        {
            GrabResponeceFail();
        }
    }

    /// <summary>
    /// Shows a tip and makes the result panel's close button visible. The response handler stays
    /// registered until that panel's close event or a late response.
    /// </summary>
    void HandleRobNoResponse()
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("GRDB_NETWORK_RESPONSE_MAY_FAIL"), null);
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.SetCloseBtnVisible(true);
    }

    /// <summary>
    /// Shows the failure tip, disables the result control, and re-enables the info common and
    /// strengthen controls.
    /// </summary>
    void GrabResponeceFail()
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NETWORK_RESPONSE_FAIL"));
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = false;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.controlEnabled = true;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.controlEnabled = true;
    }

    /// <summary>
    /// Drops the response handler when the result panel closes, so a late response for an abandoned
    /// grab is not handled.
    /// </summary>
    void OnCloseResultPanel()
    {
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.kCSDoRobSummonBeastChipRes, OnHandleGrabPlayerReslut);
    }
}
