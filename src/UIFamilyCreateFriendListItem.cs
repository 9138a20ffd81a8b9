/*
 * One row of the friend list. It shows a friend's head, frame, level, names, fight value and
 * profession, and holds a toggle that marks the friend as invited in FamilyManager. RefreshContent
 * copies the data in, switches between game and social name blocks, and sets the toggle from the
 * manager's invite state. OnChecked writes the toggle back to the manager, but only while more
 * invites are allowed.
 */
using UnityEngine;

public class UIFamilyCreateFriendListItem : ScrollViewAdapterItemBase
{
    public UITexture headIcon;
    public UITexture iconFrame;
    public UILabel levelLbl;
    public GameObject gameInfo;
    public UILabel gameNameLbl;
    public GameObject socialInfo;
    public UILabel socialNameLbl;
    public UILabel roleNameLbl;
    public UILabel fightValueLabel;
    public UISprite professionSprite;
    public UIToggle toggle;
    private FamilyFriendInfo _friend;

    /// <summary>
    /// Releases the head texture when the row is disabled; RefreshContent loads it again only while
    /// the row is active.
    /// </summary>
    private void OnDisable()
    {
        if (null != headIcon.mainTexture)
        {
            headIcon.mainTexture = null;
        }
    }

    public void RefreshContent(FamilyFriendInfo friend, bool isSocialFriend = true)
    {
        _friend = friend;

        if (gameObject.activeSelf && enabled)
        {
            // The social head is loaded only for an active, enabled row, so a row filled while
            // hidden shows no head until it is refreshed while visible.
            UITools.FormartSocialHead(_friend.iconUrl, headIcon);
        }

        if (gameInfo != null)
        {
            gameInfo.SetActive(!isSocialFriend);
        }

        if (socialInfo != null)
        {
            socialInfo.SetActive(isSocialFriend);
        }

        if (levelLbl != null)
        {
            levelLbl.text = "Lv." + _friend.level.ToString();
        }

        if (socialNameLbl != null)
        {
            socialNameLbl.text = _friend.socialName;
        }

        if (gameNameLbl != null)
        {
            gameNameLbl.text = _friend.roleName;
        }

        if (roleNameLbl != null)
        {
            roleNameLbl.text = _friend.roleName;
        }

        // Integer division by ten drops the last digit, so 12345 shows as 1234.
        uint FightValue = _friend.fightPoint / 10;
        if (fightValueLabel != null)
        {
            fightValueLabel.text = FightValue.ToString();
        }

        if (professionSprite != null)
        {
            // The friend's profession is looked up as a character data id. An unknown id hides the
            // sprite and logs the id instead of throwing.
            var characterData = Assets.Scripts.Common.Singleton<CharacterDataManager>.GetInstance().GetCharacterData(_friend.profession);

            if (characterData != null)
            {
                var type = (PkgData.CharacterProfessionType) characterData.bProfession;
                professionSprite.enabled = true;
                professionSprite.spriteName = Character.GetProfessionIconName(type);
            }
            else
            {
                professionSprite.enabled = false;
                ssLogger.LogError(string.Format("UIFamilyCreateFriendListItem: wrong profession, resId: {0}", _friend.profession));
            }
        }

        if (toggle != null)
        {
            // The toggle follows the manager's invite state, so a reused row shows the right tick
            // for its new friend.
            toggle.value = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().IsFriendInvited(_friend);
        }

        //更新相框
        if (iconFrame != null)
        {
            iconFrame.mainTexture = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetFrameTexture(_friend.faceFrameId);
        }
    }

    public void OnChecked()
    {
        if (toggle == null)
        {
            return;
        }
        //最多邀请30个，选中时检查是否是第31个
        if (toggle.value)
        {
            // Only ticking is limited. When the manager refuses, the tick is undone and the tip
            // shows the limit of 30, while unticking is always passed to the manager.
            if (Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().IsInvitable())
            {
                Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().SetFreindInviteToggle(_friend, toggle.value);
            }
            else
            {
                toggle.value = false;
                string tips = Localization.instance.Get("CREATE_FAMILY_INVITE_COUNT_REACH_MAX", 30);
                Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tips, null);
            }
        }
        else
        {
            Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().SetFreindInviteToggle(_friend, toggle.value);

        }
    }

}
