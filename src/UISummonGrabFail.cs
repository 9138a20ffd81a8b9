/*
 * Shows the result panel after a failed grab of summon beast chips. Refresh reads the opponent
 * from the server response and fills the social info, the text with the fail award money, the
 * avatar and the opponent's role cells. The back handler, wired in Start, closes the result
 * control and returns to the mail summon chip view or to the grab panel, depending on
 * SummonBeastManager.bMailGrab. Both paths lock the screen while switching panels, then unlock it
 * and unregister the result control.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UISummonGrabFail : MonoBehaviour
{

    public UILabel title;
    public UILabel describe;
    public UIEventListener backBtn;
    public UIGridExtended roleListGrid;
    public UIActorDetailCommonInfo[] roleList;
    public UITexture socialIcon;
    public UICommSocialPlayerItem socialPlayerInfo;


    void Start()
    {
        backBtn.onClick = BackHandle;
    }

    public void Refresh(CSDoRobSummonBeastChipRes result)
    {
        if (result == null)
            return;

        RoleInfo4SummonChipRob roleInfo = result.stOpponent;
        if (roleInfo == null)
            return;

        SocialPlayerInfo info = new SocialPlayerInfo();
        info.frameIconID = roleInfo.dwFaceFrameID;
        info.gameName = StringHelper.BytesToString(roleInfo.szRoleName);
        // Fight power is dwFightValue divided by 10 with integer division, so 12345 shows as 1234.
        info.fightPower = roleInfo.dwFightValue/10;

        socialPlayerInfo.RefreshContent(info);

        // The signed award is cast to uint and placed in the localized text after the opponent's
        // name.
        uint sdMoney = (uint)result.iFailAwardMoney;

        describe.text = Localization.instance.Get("GRAB_FAIL_SEND_MONEY", StringHelper.BytesToString(roleInfo.szRoleName), sdMoney.ToString());

        string iconUrl = StringHelper.BytesToString(result.stOpponent.szPortrait);

        // The avatar stays hidden until the download calls OnLoadIconFinish. The download
        // coroutine runs on the Boot singleton rather than on this component.
        socialIcon.gameObject.SetActive(false);        
		MonoSingleton<Boot>.GetInstance().StartCoroutine(Singleton<ImageUtil>.GetInstance().DownloadAvatar(socialIcon, iconUrl, OnLoadIconFinish, null, true, true));

        if (roleList == null)
            return;
        RoleListSimpleDetail[] roleDetailInfo = result.stOpponent.astRoleList;
        for (int i = 0; i < roleList.Length; ++i)
        {
            UIActorDetailCommonInfo cell = roleList[i];
            if (cell == null)
                continue;

            // Cells within wRoleNum show a role unless its dwResID is 0; cells beyond it are
            // hidden. If astRoleList is null, cells within the count keep their previous state.
            if (i < roleInfo.wRoleNum)
            {
                if (roleDetailInfo != null && roleDetailInfo[i].dwResID == 0)
                {
                    cell.gameObject.SetActive(false);
                    continue;
                }

                if (roleDetailInfo != null)
                {
                    cell.gameObject.SetActive(true);
                    // The star value is narrowed to ushort before widening, which keeps only its
                    // low 16 bits.
                    Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(roleDetailInfo[i].dwResID, roleDetailInfo[i].dwLevel, (uint)((ushort)roleDetailInfo[i].dwStar), 1, null, 1u, roleDetailInfo[i].dwAwakeLv);
                    cell.RefreshCharacter(character, 0u);
                }
            }
            else
            {
                cell.gameObject.SetActive(false);
            }
        }

        // Lays the grid out again after cells were shown or hidden.
        roleListGrid.Reposition();
    }

    private void OnLoadIconFinish()
    {
        if (null != socialIcon)
        {
            socialIcon.gameObject.SetActive(true);
        }
    }

    void BackHandle(GameObject go)
    {
        // 邮件抢回结果返回邮件列表
        if (MonoSingleton<SummonBeastManager>.GetInstance().bMailGrab)
        {
            // The lock covers the panel switch and is released before the result control is
            // unregistered. The same order is used on the grab-panel path.
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
            UIHallMailTabControl mailPanel = MonoSingleton<UIHallManager>.GetInstance().hallMailTabControl;
            if (mailPanel != null)
            {
                mailPanel.controlEnabled = true;
                mailPanel.ChangeViewType(UIHallMailTabControl.ViewType.SummonChipMailView);
            }
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = false;

            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            MonoSingleton<UIHallManager>.GetInstance().UnRegisterSummonBeastGrabResultControl();
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.controlEnabled = true;
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.Refresh();
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = false;

            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            MonoSingleton<UIHallManager>.GetInstance().UnRegisterSummonBeastGrabResultControl();
        }
    }

    void AgainGrabHandle(GameObject go)
    {
                
    }
}
