using UnityEngine;

/// <summary>
/// A tip a step shows beside its guide: the text of Localization key "NewbieGuideSpecialTip_" and
/// the tip id.
/// </summary>
public class UINewbieGuideSpecialTipControl : UIBaseControl
{
    public UILabel tipLabel;

    private ushort mTipId;

    public ushort tipId
    {
        get { return mTipId; }
    }

    /// <summary>Shows the tip of that id.</summary>
    public void ShowTip(ushort id)
    {
        mTipId = id;
        tipLabel.text = Localization.instance.Get("NewbieGuideSpecialTip_" + id);
        controlEnabled = true;
    }
}
