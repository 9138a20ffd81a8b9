/*
 * Guide step whose parameter check accepts anything. It returns false from the modal-control,
 * disable-finger and screen-lock delegate hooks.
 */
using UnityEngine;

public class NewbieGuideWaitArenaEndScript : NewbieGuideBaseScript
{

    protected override bool CheckPram(uint[] param)
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return false;
    }

    protected override bool IsDelegateDisableFinger()
    {
        return false;
    }

    protected override bool IsDelegateScreenLock()
    {
        return false;
    }
}
