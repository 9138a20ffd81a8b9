/*
 * One result banner for a formation upgrade, spawned by UIDeployUpgradeTipPanel. RefreshContent
 * picks the success, keep or failure background from state and fills all titles with the current
 * formation's name. Reset restores the position recorded in Awake and rewinds both tweens so a
 * pooled instance can be shown again.
 */
using UnityEngine;

using PkgData;

using Assets.Scripts.Common;

using Deploy;

/// <summary>
/// 阵法升级提示条目
/// </summary>
public class UIDeployUpgradeTip : MonoBehaviour
{
    public UILabel contentLabel;

    /// <summary>
    /// 成功状态背景
    /// </summary>
    public GameObject successState;

    /// <summary>
    /// 失败状态背景
    /// </summary>
    public GameObject failedState;

    /// <summary>
    /// 维持部分背景
    /// </summary>
    public GameObject keepState;
    
    /// <summary>
    /// 默认位置
    /// </summary>
    private Vector3 _oriPos;

    /// <summary>
    /// 成功标题
    /// </summary>
    public UILabel successTitleLabel;

    /// <summary>
    /// 失败标题
    /// </summary>
    public UILabel failedTitleLabel;

    /// <summary>
    /// 保持标题
    /// </summary>
    public UILabel keepTitleLabel;

    void Awake()
    {
        _oriPos = transform.localPosition;
    }

    public void RefreshContent(string content, int state)
    {
        // State 1 means success, 0 keep and -1 failure; any other value hides all three
        // backgrounds.
        successState.SetActive(state == 1);
        keepState.SetActive(state == 0);
        failedState.SetActive(state == -1);
        contentLabel.text = content;

        var deploy = DeployManager.GetInstance().GetCurrentDeploy(false);
        if (deploy != null)
        {
            var type = DeployStateManager.GetInstance().GetMatrixType(deploy.GetDeployType());

            if (type != null)
            {
                // All three titles are set whatever the state, and they keep their earlier text if
                // no current deploy or matrix type exists.
                successTitleLabel.text = Localization.instance.Get("DeployUpgradeSuccessTitle", StringHelper.BytesToString(type.szName));
                failedTitleLabel.text = Localization.instance.Get("DeployUpgradeFaileditle", StringHelper.BytesToString(type.szName));
                keepTitleLabel.text = Localization.instance.Get("DeployUpgradeKeepTitle", StringHelper.BytesToString(type.szName));
            }
        }    
    }

    public void Reset()
    {
        // TweenPosition and TweenAlpha must both be on this object, or GetComponent returns null
        // and the Reset calls throw.
        transform.localPosition = _oriPos;
        GetComponent<TweenPosition>().Reset();
        GetComponent<TweenAlpha>().Reset();
    }
}
