using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The player's VIP level and what each level allows (Resources/Config/VipRight), and the notice
/// that a higher VIP level gives more.
/// </summary>
public class VipMgr : MonoSingleton<VipMgr>
{
    private const string VipRightPath = "Config/VipRight";

    private Dictionary<uint, VipRight> mVipRights = new Dictionary<uint, VipRight>();
    private uint mMaxVipLevel;
    private uint mCurrentVipLevel;

    protected override void Init()
    {
        List<VipRight> rows = ConfTable.Load<VipRight>(VipRightPath);
        for (int i = 0; i < rows.Count; i++)
        {
            mVipRights[rows[i].dwLevel] = rows[i];
            if (rows[i].dwLevel > mMaxVipLevel)
            {
                mMaxVipLevel = rows[i].dwLevel;
            }
        }
    }

    public uint GetCurrentVipLevel()
    {
        return mCurrentVipLevel;
    }

    /// <summary>Takes the role's VIP level from the login reply.</summary>
    public void OnLoginFinish(CSPlayerRoleLoginRes res)
    {
        mCurrentVipLevel = res.dwVipLevel;
    }

    /// <summary>The rights of a VIP level, or null when the table has no such level.</summary>
    public VipRight GetVipRight(uint level)
    {
        VipRight right;
        mVipRights.TryGetValue(level, out right);
        return right;
    }

    /// <summary>Whether the player has the highest VIP level of the table.</summary>
    public bool GetIsFullVIP()
    {
        return mCurrentVipLevel >= mMaxVipLevel;
    }

    /// <summary>The value of a right at the player's VIP level (0: not given).</summary>
    public uint GetCurVipRightValueS(VIP_RIGHT_TYPE type)
    {
        return GetRightValue(GetVipRight(mCurrentVipLevel), type);
    }

    /// <summary>The lowest VIP level at which a right has its highest value.</summary>
    public uint GetVipRightTopVipLevel(VIP_RIGHT_TYPE type)
    {
        uint topValue = 0;
        uint topLevel = 0;
        for (uint level = 0; level <= mMaxVipLevel; level++)
        {
            uint value = GetRightValue(GetVipRight(level), type);
            if (value > topValue)
            {
                topValue = value;
                topLevel = level;
            }
        }
        return topLevel;
    }

    /// <summary>
    /// When a higher VIP level gives more of a right than usedCount, tells the player which level
    /// and returns true; otherwise shows nothing and returns false.
    /// </summary>
    public bool TryShowVipNotice(uint usedCount, VIP_RIGHT_TYPE type)
    {
        for (uint level = mCurrentVipLevel + 1; level <= mMaxVipLevel; level++)
        {
            uint value = GetRightValue(GetVipRight(level), type);
            if (value > usedCount)
            {
                ShowVipNotice(Localization.instance.Get("VipRightNotice", level, value));
                return true;
            }
        }
        return false;
    }

    /// <summary>Shows a VIP notice; confirming it opens the diamond store, where VIP levels are earned.</summary>
    public void ShowVipNotice(string text)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(text, UIMessageBox.Type.OKCancel, OnVipNoticeConfirm, null);
    }

    private void OnVipNoticeConfirm(UIMessageBox mb)
    {
        Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore(null);
    }

    private static uint GetRightValue(VipRight right, VIP_RIGHT_TYPE type)
    {
        if (right == null)
        {
            return 0u;
        }
        if (type == VIP_RIGHT_TYPE.VRT_SUMMONBEAST_UPGRADE_COST_DIAMOND)
        {
            return right.dwSummonDiamondUpgradeCount;
        }
        int index = (int)type;
        return index < right.adwRightValue.Length ? right.adwRightValue[index] : 0u;
    }
}
