/*
 * Plays a timed series of effects. ShowEffect clears earlier effects and starts the run, and
 * Update then advances every entry in effectList, plus awardEffect, through a delay phase, a
 * spawn, a stay phase and removal. Subclasses hook into the run: ShowFinalAward fires when the
 * award effect spawns, ShowFinalMessageBox fires when it ends, and AwardEvent is raised after
 * that. EffectCompleteHandler, which fits a message-box callback, stops the run, swaps the cameras
 * back and raises EffectEvent. Effects keep updating until EffectCompleteHandler is called.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyLeftBaseInfo : MonoBehaviour
{
	public event LeftInfoDelegate EffectEvent;
	public event LeftInfoDelegate AwardEvent;

	/// <summary>
	/// Set up in the inspector; the hidden fields are runtime state that Reset clears.
	/// </summary>
	[System.Serializable]
	public class EffectItem
	{
		public bool triggerBlackScreen;
		public Transform effectPoint;
		public float delayTime;
		public float stayTime;
		
		public string effectPrefabString;
		[HideInInspector]
		public float currentTime;
		[HideInInspector]
		public bool isEffectTrigger;
		[HideInInspector]
		public bool isEffectComplete;
		[HideInInspector]
		public GameObject effectGameObject;

		/// <summary>
		/// Returns the item to its delay phase and destroys any effect object it spawned, so
		/// ShowEffect can replay it.
		/// </summary>
		public void Reset()
		{
			currentTime = 0f;
			isEffectTrigger = false;
			isEffectComplete = false;

			if (null != effectGameObject)
			{
				Destroy(effectGameObject);
				effectGameObject = null;
			}
		}
	}

	public EffectItem[] effectList;
	public EffectItem awardEffect;
	
	private bool mIsEffect = false;

	public delegate void LeftInfoDelegate();
	
	public virtual void ShowEffect()
	{
		ClearEffect();
		mIsEffect = true;
	}
	
	void Update()
	{
		if (mIsEffect)
		{
			for (int i = 0, max = effectList.Length; i < max; ++i)
			{
				EffectItem item = effectList[i];
				UpdateEffect(item);
			}
			UpdateEffect(awardEffect);
		}
	}
	
	/// <summary>
	/// Resets every effect, skipping null array entries.
	/// </summary>
	void ClearEffect()
	{
		for (int i = 0, max = effectList.Length; i < max; ++i)
		{
			EffectItem item = effectList[i];
			if (null != item)
			{
				item.Reset();
			}
		}
		awardEffect.Reset();
		// Also destroys the first child under the award point. That object is not tracked in
		// effectGameObject.
		if (null != awardEffect.effectPoint && awardEffect.effectPoint.childCount != 0)
		{
			Destroy(awardEffect.effectPoint.GetChild(0).gameObject);
		}
	}
	
	/// <summary>
	/// Runs once per frame for each item, as a small state machine. Before the trigger, currentTime
	/// adds up deltaTime until it reaches delayTime. Then the prefab is spawned, the timer is
	/// reset, and the item counts as triggered. After that, the timer adds up until stayTime, when
	/// the object is destroyed and the item is marked complete. For example, delay 0.5 and stay 2
	/// spawns at about 0.5 s and removes at about 2.5 s.
	/// </summary>
	void UpdateEffect(EffectItem effectItem)
	{
		if (null == effectItem)
		{
			return;
		}
		if (!effectItem.isEffectComplete)
		{
			if (!effectItem.isEffectTrigger)
			{
				effectItem.currentTime += Time.deltaTime;
				if (effectItem.currentTime >= effectItem.delayTime)
				{
					// A null prefab path spawns nothing, but the item still counts as triggered
					// and still fires its hooks.
					if (null != effectItem.effectPrefabString)
					{
						GameObject effectPrefab = ResourceLoader.Load(effectItem.effectPrefabString) as GameObject;
                        if (null != effectPrefab)
                        {
                            effectItem.effectGameObject = Instantiate(effectPrefab) as GameObject;
                            if (null != effectItem && null != effectItem.effectPoint)
                            {
                                // Parents the effect to the point with unit scale and no offset,
                                // and puts it on the point's layer so the same camera draws it.
                                effectItem.effectGameObject.transform.parent = effectItem.effectPoint;
                                effectItem.effectGameObject.transform.localScale = Vector3.one;
                                effectItem.effectGameObject.transform.localPosition = Vector3.zero;
                                effectItem.effectGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

                                NGUITools.SetLayer(effectItem.effectGameObject, effectItem.effectPoint.gameObject.layer);
                            }
                        }
					}
					effectItem.currentTime = 0f;
					effectItem.isEffectTrigger = true;
					if (effectItem.triggerBlackScreen)
					{
						// Turns off the UI camera and turns on the particle camera. Only
						// EffectCompleteHandler turns them back.
						TriggerBlackScreen();
					}
					if (effectItem == awardEffect)
					{
						ShowFinalAward();
					}
				}
			}
			else
			{
				// A stayTime of zero never completes the item. For the award effect, that means
				// ShowFinalMessageBox and AwardEvent never fire.
				if (effectItem.stayTime != 0f)
				{
					effectItem.currentTime += Time.deltaTime;
					if (effectItem.currentTime >= effectItem.stayTime)
					{
						if(null != effectItem.effectGameObject)
						{
							Destroy(effectItem.effectGameObject);
							effectItem.effectGameObject =null;
						}
						effectItem.currentTime = 0f;
						effectItem.isEffectComplete = true;
						if (effectItem == awardEffect)
						{
							ShowFinalMessageBox();
							if (null != AwardEvent)
							{
								AwardEvent();
							}
						}
					}
				}
			}
		}
	}
	
	protected virtual void TriggerBlackScreen()
	{
		MonoSingleton<UIHallManager>.GetInstance().uiCamera.enabled = false;
		MonoSingleton<UIHallManager>.GetInstance().particleCamera.enabled = true;
	}
	
	protected virtual void ShowFinalAward()
	{ }
	
	protected virtual void ShowFinalMessageBox()
	{ }
	
	/// <summary>
	/// Order matters: effects stop and are cleared first, then the cameras are restored, and only
	/// then does CompleteHandler notify listeners.
	/// </summary>
	protected void EffectCompleteHandler(UIMessageBox mb)
	{
		mIsEffect = false;
		ClearEffect();
		MonoSingleton<UIHallManager>.GetInstance().particleCamera.enabled = false;
		MonoSingleton<UIHallManager>.GetInstance().uiCamera.enabled = true;
		CompleteHandler();
	}
	
	protected virtual void CompleteHandler()
	{
		if (null != EffectEvent)
		{
			EffectEvent();
		}
	}
}
