/*
 * Keeps a shared pool of chat-bubble controls and hands one out for reuse, looking only at the
 * first MAX_TALK_NUM_IN_FAMILY entries. Init creates the list and replaces the field's default cap
 * with the Boot setting, so AddItem must follow Init.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

public class PlayerTalkControlManager : MonoSingleton<PlayerTalkControlManager>
{
	public int MAX_TALK_NUM_IN_FAMILY = 6;

	public List<PlayerTalkControl> itemList { get; private set; }

	protected override void Init()
	{
		base.Init();
		MAX_TALK_NUM_IN_FAMILY = MonoSingleton<Boot>.GetInstance().maxTalkBubbles;
		itemList = new List<PlayerTalkControl>();
	}

	public void AddItem(PlayerTalkControl playerTalkControl)
	{
		itemList.Add(playerTalkControl);
	}

	public GameObject GetCurCanUseGameObj()
	{
		float longestTime = 0f;
		int longestIndex = 0;
		// Returns the first entry whose bubble is hidden. If all are showing, it returns the one
		// with the largest mCurrentTime: times 3, 8 and 5 pick the second. Entries with null tips
		// are skipped.
		for (int i = 0; i < MAX_TALK_NUM_IN_FAMILY && i < itemList.Count; i++)
		{
			if (itemList[i] != null && itemList[i].playerTalkTips != null)
			{
				if (!itemList[i].playerTalkTips.activeSelf)
				{
					return itemList[i].gameObject;
				}
				if (itemList[i].mCurrentTime > longestTime)
				{
					longestTime = itemList[i].mCurrentTime;
					longestIndex = i;
				}
			}
		}
		return itemList[longestIndex].gameObject;
	}

	public GameObject IsHaveTalkControl(Transform parent)
	{
		for (int i = 0; i < MAX_TALK_NUM_IN_FAMILY && i < itemList.Count; i++)
		{
			// Relies on the child suffix matching the list position, so child PlayerTalkControl_2
			// returns itemList[2].
			if (parent.FindChild("PlayerTalkControl_" + i) != null)
			{
				return itemList[i].gameObject;
			}
		}
		return null;
	}

	public int GetItemListCount()
	{
		return itemList.Count;
	}

	public override void DestroySelf()
	{
		if (itemList != null)
		{
			itemList.Clear();
		}
		base.DestroySelf();
	}
}
