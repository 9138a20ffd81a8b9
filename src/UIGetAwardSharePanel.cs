using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Shows the awards just got with a share button: sharing sends them to the player's timeline
/// and then closes the panel; closing tells whoever opened it.
/// </summary>
public class UIGetAwardSharePanel : MonoBehaviour
{
    /// <summary>Told when the panel shows (true) or closes (false), with the panel's parameter.</summary>
    public delegate void ShowPanelDelegate(bool visible, params object[] param);

    public UICommAwardItem[] awardItems;
    public GameObject shareButton;
    public GameObject closeButton;

    /// <summary>Called after a share was sent (the opener hides its share button).</summary>
    public System.Action mShareSnsFunc;

    private ShowPanelDelegate mShowHandler;
    private SharePanelGetAwardsParam mParam;

    /// <summary>Shows (with these awards) or closes the panel, and tells handler.</summary>
    public void ShowPanel(bool show, ShowPanelDelegate handler, SharePanelGetAwardsParam param)
    {
        mShowHandler = handler;
        mParam = param;
        UIEventListener.Get(shareButton).onClick = ShareHandler;
        UIEventListener.Get(closeButton).onClick = CloseHandler;
        gameObject.SetActive(show);
        if (show)
        {
            int count = param == null ? 0 : param.listAward.Count;
            for (int i = 0; i < awardItems.Length; i++)
            {
                awardItems[i].gameObject.SetActive(i < count);
                awardItems[i].RefreshContent(i < count ? param.listAward[i] : null);
            }
        }
        if (handler != null)
        {
            handler(show, param);
        }
    }

    private void ShareHandler(GameObject go)
    {
        if (mParam != null && Singleton<ShareMgr>.GetInstance().DoShare(mParam.bigImgParam.logicType, null, null, WgShareMgr.ShareScene.Timeline,
            mParam.bigImgParam.tag, mParam.bigImgParam.act, ShareExt.None, null))
        {
            if (mShareSnsFunc != null)
            {
                mShareSnsFunc();
            }
        }
        CloseHandler(go);
    }

    private void CloseHandler(GameObject go)
    {
        ShowPanel(false, mShowHandler, mParam);
    }
}
