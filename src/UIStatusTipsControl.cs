using UnityEngine;

/// <summary>
/// A tip that describes a status icon while the icon is held: placed at an offset from the icon,
/// lifted by half the icon's height so it clears the icon. Hidden by setting controlEnabled false.
/// </summary>
public class UIStatusTipsControl : UIBaseControl
{
    public UILabel tipsLabel;

    public void ShowStatusTips(string text, Transform target, Vector3 offset, int targetHeight)
    {
        tipsLabel.text = text;
        if (null != target)
        {
            Vector3 local = offset;
            local.y += targetHeight / 2f;
            tipsLabel.transform.position = target.TransformPoint(local);
        }
        controlEnabled = true;
    }
}
