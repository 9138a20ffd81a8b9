using Assets.Scripts.Common;

/// <summary>
/// The team map's UI root. Each of its screens is loaded the first time it is asked for, from
/// UIPrefabs/TeamPve/&lt;its class&gt;, and kept hidden under this object until shown.
/// </summary>
public class UITeamPveManager : UIManager<UITeamPveManager>
{
    private UITeamPveMapMainControl mTeamPveMapMainControl;
    private UITeamPveFollowTargetControl mTeamPveFollowTargetControl;
    private UITeamPveActivityTeamDetail mTeamPVEActivityTeamDetail;
    private UITeamPveDeployMediator mTeamPVEDeployMediator;
    private UITeamPveEvaluationControl mTeamPveEvaluationControl;

    /// <summary>The map's main screen: joystick, attack, gather and deploy buttons, members and crystals.</summary>
    public UITeamPveMapMainControl teamPveMapMainControl
    {
        get
        {
            if (mTeamPveMapMainControl == null)
            {
                RegisterControl(ref mTeamPveMapMainControl, "UIPrefabs/TeamPve/UITeamPveMapMainControl");
            }
            return mTeamPveMapMainControl;
        }
    }

    /// <summary>The name tags over the members, monsters and crystals.</summary>
    public UITeamPveFollowTargetControl teamPveFollowTargetControl
    {
        get
        {
            if (mTeamPveFollowTargetControl == null)
            {
                RegisterControl(ref mTeamPveFollowTargetControl, "UIPrefabs/TeamPve/UITeamPveFollowTargetControl");
            }
            return mTeamPveFollowTargetControl;
        }
    }

    /// <summary>The team before the boss fight.</summary>
    public UITeamPveActivityTeamDetail teamPVEActivityTeamDetail
    {
        get
        {
            if (mTeamPVEActivityTeamDetail == null)
            {
                RegisterControl(ref mTeamPVEActivityTeamDetail, "UIPrefabs/TeamPve/UITeamPveActivityTeamDetail");
            }
            return mTeamPVEActivityTeamDetail;
        }
    }

    /// <summary>The team's deploy (formation) screen.</summary>
    public UITeamPveDeployMediator teamPVEDeployMediator
    {
        get
        {
            if (mTeamPVEDeployMediator == null)
            {
                RegisterControl(ref mTeamPVEDeployMediator, "UIPrefabs/TeamPve/UITeamPveDeployMediator");
            }
            return mTeamPVEDeployMediator;
        }
    }

    /// <summary>The team map's result.</summary>
    public UITeamPveEvaluationControl teamPveEvaluationControl
    {
        get
        {
            if (mTeamPveEvaluationControl == null)
            {
                RegisterControl(ref mTeamPveEvaluationControl, "UIPrefabs/TeamPve/UITeamPveEvaluationControl");
            }
            return mTeamPveEvaluationControl;
        }
    }
}
