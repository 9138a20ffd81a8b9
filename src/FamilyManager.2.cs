using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The rest of FamilyManager: what goes between the guild and the hall (UIHallManager and
/// FamilyMapManager): leaving the guild map for the hall, entering the guild from the hall, and
/// leaving the guild.
/// </summary>
public partial class FamilyManager
{
    /// <summary>
    /// Leaves the guild map for the hall: HallState takes over (leaving FamilyMapState fires
    /// ExitFamilyMapDestroyEvent, which takes the map down). Once the hall is up its camera goes
    /// to hallType, the hall shows viewType, and then onHall runs (may be null). Both links open
    /// the hall the same way.
    /// </summary>
    public void BackToHall(UIHallManager.ViewType viewType, UIBattleFailLinkItem.LinkType linkType, System.Action onHall, HallScene.HallType hallType)
    {
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("HallState");
        Boot.StartGlobalCoroutine(OpenHallView(viewType, onHall, hallType));
    }

    private System.Collections.IEnumerator OpenHallView(UIHallManager.ViewType viewType, System.Action onHall, HallScene.HallType hallType)
    {
        while (HallScene.instance == null || !MonoSingleton<UIHallManager>.HasInstance())
        {
            yield return null;
        }
        // One frame more, so the hall's own start (the main view) has run first.
        yield return null;
        UIHallManager hall = MonoSingleton<UIHallManager>.GetInstance();
        hall.hallScene.PlayCameraAction(hallType, delegate
        {
            hall.ChangeViewType(viewType);
            if (onHall != null)
            {
                onHall();
            }
        });
    }

    /// <summary>
    /// Asks for the player's guild status again; then, in the hall, a member enters the guild map
    /// and a player without a guild gets the hall's guild screen (to join or found one).
    /// </summary>
    public void RequestBelongInfoThenEnterFamily()
    {
        RequestBelongInfo(delegate
        {
            if (!(MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState))
            {
                return;
            }
            if (HasFamily())
            {
                MonoSingleton<FamilyMapManager>.GetInstance().CheckMemberInfoBeforeEnterMap();
            }
            else
            {
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
            }
        });
    }

    /// <summary>
    /// Leaves the guild; on success the player belongs to no guild, the member list empties
    /// (familyResetMemberListEvent) and the hall shows its guild screen.
    /// </summary>
    public void RequestLeaveFamily()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_LEAVE_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_LEAVE_RES) || res.stBody.stCSFamilyLeaveRes == null)
            {
                return;
            }
            if (!CheckResult(res.stBody.stCSFamilyLeaveRes.iResult))
            {
                return;
            }
            ClearBelonging();
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
            {
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
            }
        });
    }

    /// <summary>On the guild map: goes back to the hall first, and leaves the guild once the hall is up.</summary>
    public void RequestExitMapBeforeLeaveFamily()
    {
        BackToHall(UIHallManager.ViewType.Family, UIBattleFailLinkItem.LinkType.ToHall, RequestLeaveFamily, HallScene.HallType.FAMILY_TYPE);
    }
}
