using Assets.Scripts.Common;

/// <summary>
/// The team before the boss fight (opened when the server lets the team start it): one line a
/// member with its status; closing it gives the joystick back.
/// </summary>
public class UITeamPveActivityTeamDetail : UIBaseControl
{
    public UILabel membersLabel;
    public UIEventListener closeBtn;

    protected override void OnInitialize()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick = delegate
            {
                controlEnabled = false;
                UITeamPveMapMainControl main = MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl;
                if (main != null && main.joystick != null)
                {
                    main.joystick.SetActive(true);
                }
            };
        }
    }

    /// <summary>Writes the members from TeamPVEManager's status list.</summary>
    public void RefreshContent()
    {
        if (membersLabel == null)
        {
            return;
        }
        ListView<TeamPveMemberStatus> members = Singleton<TeamPVEManager>.GetInstance().m_TeamPveMemberStatus;
        string membersText = string.Empty;
        for (int i = 0; i < members.Count; i++)
        {
            if (i > 0)
            {
                membersText += "\n";
            }
            membersText += members[i].name + " " + (members[i].isOffline ? Localization.instance.Get("Team_PVE_Offline") : members[i].statusName);
        }
        membersLabel.text = membersText;
    }
}
