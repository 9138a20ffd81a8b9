using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The UI shared by every screen: message boxes and tips. Each control is loaded from its prefab
/// the first time it is asked for.
/// </summary>
public class UICommonManager : UIManager<UICommonManager>
{
    public UIMessageBoxControl mMessageBoxControl;
    public UIBubbleLoopTipsControl mBubbleLoopTipsControl;

    public UIMessageBoxControl messageBoxControl
    {
        get
        {
            if (mMessageBoxControl == null)
            {
                RegisterControl(ref mMessageBoxControl, "UIPrefabs/Common/UIMessageBoxControl");
            }
            return mMessageBoxControl;
        }
    }

    public UIBubbleLoopTipsControl bubbleLoopTipsControl
    {
        get
        {
            if (mBubbleLoopTipsControl == null)
            {
                RegisterControl(ref mBubbleLoopTipsControl, "UIPrefabs/Common/UIBubbleLoopTipsControl");
            }
            return mBubbleLoopTipsControl;
        }
    }
}
