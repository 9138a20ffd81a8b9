using UnityEngine;

/// <summary>
/// The player part of a social row (friend, invite, search result, block list, guild member):
/// name, level and fight power; the portrait, frame and profession stay in info for the art.
/// </summary>
public class UICommSocialPlayerItem : MonoBehaviour
{
    public UILabel nameLbl;
    public UILabel levelLbl;
    public UILabel fightPowerLbl;

    private SocialPlayerInfo mInfo;

    public SocialPlayerInfo info
    {
        get { return mInfo; }
    }

    public void RefreshContent(SocialPlayerInfo info)
    {
        mInfo = info;
        if (null == info)
        {
            return;
        }
        if (null != nameLbl)
        {
            nameLbl.text = info.gameName == null ? string.Empty : info.gameName;
        }
        if (null != levelLbl)
        {
            levelLbl.text = info.roleLevel.ToString();
        }
        if (null != fightPowerLbl)
        {
            fightPowerLbl.text = info.fightPower.ToString();
        }
    }
}
