/*
 * Shows one summon beast's skills and drives equipping it. A confirm sends an equip request under
 * a screen lock, and a successful reply starts an effect phase. The screen stays locked through
 * that phase: ShowEffectEvent tells listeners to play the effect, and only EffectComplete raises
 * CompleteEvent and releases the lock. A caller must therefore call EffectComplete after each
 * effect it starts.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastDetailInfo : UISummonBeastBaseInfo {

	public delegate void SummonBeastDetailInfoDelegate();
	public event SummonBeastDetailInfoDelegate ShowEffectEvent;
	public event SummonBeastDetailInfoDelegate CompleteEvent;

	public void Initialize(BaseItem[] selectedDataList)
	{
	}
	
	public void Refresh(SummonBeast source)
	{
		mSource = source;
		if (skillList == null) return;
		// Child 0 always shows the first skill as the initiative one. Later children show
		// SkillList entries while index < Count and are hidden beyond that, so 4 slots with 2
		// skills leave slots 2 and 3 hidden.
		for (int index = 0, count = skillList.transform.childCount; index < count; ++index) 
		{
			UISummonBeastDetailInfoSkillItem item = skillList.transform.GetChild(index).GetComponent<UISummonBeastDetailInfoSkillItem>();
			if(item == null) continue;
			if(index == 0)
			{
				item.gameObject.SetActive(true);
				item.RefreshContent(source.SkillList[index], true);
			}
			else if(index < source.SkillList.Count)
			{
				item.gameObject.SetActive(true);
				item.RefreshContent(source.SkillList[index], false);
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
		skillList.Reposition();
		Refresh();
	}
	
	public void ConfirmClickHandler()
	{
		// Sending 0 when this beast is already the current one takes it off; any other beast is
		// sent by its id to be equipped.
		uint sbid = 0;
		if(MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId() == mSource.summonBeastId)
		{
			sbid = 0;
		}
		else
		{
			sbid = mSource.summonBeastId;
		}
		RequestSummonBeastChange(sbid);
	}
	private void ShowEffect()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, string.Empty, false);
		if(ShowEffectEvent != null)
		{
			ShowEffectEvent();
		}
	}

	public void EffectComplete()
	{
		Complete();
	}

	private void Complete()
	{
		if(CompleteEvent != null) 
		{
			CompleteEvent();
		}
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
	}

    public void RequestSummonBeastChange(uint id)
    {
        // The lock taken here is released when the reply reaches ResponseSummonBeastChange,
        // whatever the outcome.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.FAMILY, string.Empty, false);

        PkgCS.CSPKG req = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_SUMMON_BEAST_EQUIP_REQ);
        if (req != null)
        {
            PkgCS.CSSummonBeastEquipReq body = req.stBody.stCSSummonBeastEquipReq;
            if (body != null)
            {
                body.dwSummonBeastID = id;
                MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref req, ResponseSummonBeastChange);
            }
        }
    }

    private void ResponseSummonBeastChange(CSMsgResult result, PkgCS.CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);

        // A reply with a nonzero iResult is dropped without a log; only a failed result, a null
        // message or a different command reaches the error log.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 943)
        {
            PkgCS.CSSummonBeastEquipRes response = msg.stBody.stCSSummonBeastEquipRes;
            if (response != null && response.iResult == 0)
            {
                ssLogger.Log("ResponseSummonBeastChange");
                ShowEffect();
            }
        }
        else
        {
            string err = string.Format("Network error, code:{0}", result);
            ssLogger.LogError(err);
        }
    }

}
