/*
 * Panel with left-day and amount labels that, on Start, routes clicks of the assigned get-award
 * listener to ClickHandlerGetAward.
 */
using UnityEngine;

public class UIMonthCardGetAward : MonoBehaviour
{
	public UILabel mLabelLeftDay;
	public UILabel mLabelNum;
	public UIEventListener mEvtListenerGetAward;
	// Use this for initialization
	void Start ()
	{
		if (null != mEvtListenerGetAward)
		{
			mEvtListenerGetAward.onClick = ClickHandlerGetAward;
		}
	}

	void ClickHandlerGetAward (GameObject go)
	{

	}
}
