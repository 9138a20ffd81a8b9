using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// The guild's member ranking tab (prefab UIPrefabs/FamilyBattle/Common/MemberRank/...): the
/// guild's members ranked by fight power, one "rank. name fight power" line each; it is shown and
/// hidden by its tab and refreshes whenever it is shown or the member list changes.
/// </summary>
public class UIFamilyBattleMemberRankControl : UIBaseControl
{
    public UILabel rankListLabel;

    private bool mSubscribed;

    private void OnEnable()
    {
        if (!mSubscribed)
        {
            Singleton<FamilyManager>.GetInstance().FamilyMemberListChangeEvent += RefreshRank;
            mSubscribed = true;
        }
        RefreshRank();
    }

    protected override void OnDispose()
    {
        if (mSubscribed && Singleton<FamilyManager>.HasInstance())
        {
            Singleton<FamilyManager>.GetInstance().FamilyMemberListChangeEvent -= RefreshRank;
        }
        mSubscribed = false;
    }

    /// <summary>Writes the members, strongest first (equal fight power keeps the list's order).</summary>
    private void RefreshRank()
    {
        if (rankListLabel == null)
        {
            return;
        }
        ListView<FamilyMemberInfo> members = Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
        List<FamilyMemberInfo> ranked = new List<FamilyMemberInfo>();
        if (members != null)
        {
            for (int i = 0; i < members.Count; i++)
            {
                if (members[i] == null)
                {
                    continue;
                }
                int at = ranked.Count;
                while (at > 0 && ranked[at - 1].fightPoint < members[i].fightPoint)
                {
                    at--;
                }
                ranked.Insert(at, members[i]);
            }
        }
        string rankText = string.Empty;
        for (int i = 0; i < ranked.Count; i++)
        {
            if (i > 0)
            {
                rankText += "\n";
            }
            rankText += (i + 1) + ". " + ranked[i].roleName + " " + ranked[i].fightPoint;
        }
        rankListLabel.text = rankText;
    }
}
