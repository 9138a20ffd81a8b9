using Assets.Scripts.Common;
using System.Collections.Generic;
using PkgData;

/// <summary>
/// The team activity screen (from the hall's team button or the guild map): one button a team map
/// and boss (a row of the TeamPveSection table); tapping one enters that team map through
/// TeamPVEManager. The close button goes back to the screen it was opened from.
/// </summary>
public class UITeamActivityControl : UIBaseControl
{
    private const string SectionPath = "Config/TeamPveSection";

    /// <summary>One button a team map section; those past the table's rows are hidden.</summary>
    public UIEventListener[] sectionBtns;
    public UILabel[] sectionLabels;
    public UIEventListener closeBtn;

    private List<TeamPveSectionConf> mSections;

    protected override void OnInitialize()
    {
        mSections = ConfTable.Load<TeamPveSectionConf>(SectionPath);
        for (int i = 0; i < sectionBtns.Length; i++)
        {
            bool shown = i < mSections.Count;
            sectionBtns[i].gameObject.SetActive(shown);
            if (!shown)
            {
                continue;
            }
            TeamPveSectionConf section = mSections[i];
            if (i < sectionLabels.Length)
            {
                sectionLabels[i].text = Localization.instance.Get("Team_PVE_Map_" + section.iIndexID) + " " + Localization.instance.Get("Team_PVE_Boss_" + section.iSectionID);
            }
            sectionBtns[i].onClick = delegate { OnSectionClick(section); };
        }
        if (closeBtn != null)
        {
            closeBtn.onClick = delegate { OnBack(); };
        }
    }

    private void OnSectionClick(TeamPveSectionConf section)
    {
        controlEnabled = false;
        Singleton<TeamPVEManager>.GetInstance().EnterTeamPveMapOf(section.iIndexID, section.iSectionID);
    }

    public override void OnBack()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Default);
        }
        else
        {
            controlEnabled = false;
        }
    }
}
