using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The team map's main screen: the joystick, the attack and gather buttons (TeamPVEManager looks
/// for a monster or crystal in reach), the deploy button (buzheng), the members' status, the
/// crystals opened, and the gathering progress.
/// </summary>
public class UITeamPveMapMainControl : UIBaseControl
{
    public GameObject joystick;
    public UIEventListener attackBtn;
    public UIEventListener gatherBtn;
    /// <summary>Opens the team's deploy screen.</summary>
    public UIEventListener buzheng;
    /// <summary>One line a member: name, and its status or offline.</summary>
    public UILabel memberStatusLabel;
    public UILabel callShuiJingLabel;
    public UILabel buffShuiJingLabel;
    /// <summary>The gathering progress (0 to 1), shown while gathering.</summary>
    public UISlider gatherSlider;
    /// <summary>How long gathering a crystal takes, in seconds.</summary>
    public float gatherSeconds = 3f;

    private bool mGathering;

    protected override void OnInitialize()
    {
        if (attackBtn != null)
        {
            attackBtn.onClick = delegate { Singleton<TeamPVEManager>.GetInstance().PlayerAttack(); };
        }
        if (gatherBtn != null)
        {
            gatherBtn.onClick = delegate { Singleton<TeamPVEManager>.GetInstance().PlayerGather(); };
        }
        if (buzheng != null)
        {
            buzheng.onClick = delegate { MonoSingleton<UITeamPveManager>.GetInstance().teamPVEDeployMediator.controlEnabled = true; };
        }
        if (gatherSlider != null)
        {
            gatherSlider.gameObject.SetActive(false);
        }
    }

    /// <summary>Writes the members' status (the player's own status on the first line).</summary>
    public void RefreshMemberStatus(ListView<TeamPveMemberStatus> members, string selfStatusName)
    {
        if (memberStatusLabel == null)
        {
            return;
        }
        string statusText = selfStatusName;
        for (int i = 0; i < members.Count; i++)
        {
            TeamPveMemberStatus member = members[i];
            if (statusText.Length != 0)
            {
                statusText += "\n";
            }
            statusText += member.name + " " + (member.isOffline ? Localization.instance.Get("Team_PVE_Offline") : member.statusName);
        }
        memberStatusLabel.text = statusText;
    }

    /// <summary>Shows how many crystals of a type are opened.</summary>
    public void RefreshShuiJing(ushort openedCount, byte objType)
    {
        UILabel label = objType == (byte)TeamPveObjType.KOBJTYPE_CALL ? callShuiJingLabel : buffShuiJingLabel;
        if (label != null)
        {
            label.text = openedCount.ToString();
        }
    }

    /// <summary>Shows the gathering for gatherSeconds, then calls onEnd (once; a second gathering waits for the first).</summary>
    public void StartGatherProgress(TeamPVEManager.TeamPveEvent onEnd)
    {
        if (mGathering)
        {
            return;
        }
        mGathering = true;
        StartCoroutine(GatherProgress(onEnd));
    }

    private IEnumerator GatherProgress(TeamPVEManager.TeamPveEvent onEnd)
    {
        if (gatherSlider != null)
        {
            gatherSlider.gameObject.SetActive(true);
            gatherSlider.value = 0f;
        }
        float passed = 0f;
        while (passed < gatherSeconds)
        {
            yield return null;
            passed += Time.deltaTime;
            if (gatherSlider != null)
            {
                gatherSlider.value = Mathf.Clamp01(passed / gatherSeconds);
            }
        }
        if (gatherSlider != null)
        {
            gatherSlider.gameObject.SetActive(false);
        }
        mGathering = false;
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
