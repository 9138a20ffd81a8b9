/*
 * Shows a timed chat bubble for one character: TalkInScene fits and places the background around
 * the formatted text, shows the tips object and restarts the timer, and Update hides the bubble
 * once it has been visible longer than showTime.
 */
using UnityEngine;

public class PlayerTalkControl : MonoBehaviour
{
	public UITextAndFaceItem textAndFaceItem;

	public UIWidget backGround;

	public GameObject playerTalkTips;

	[HideInInspector]
	public ulong charactorID;

	/// <summary>
	/// Counts seconds only while the bubble is shown; it is public so the manager can pick the
	/// bubble shown longest.
	/// </summary>
	public float mCurrentTime;

	private float initChatPosY;

	private float showTime = 10f;

	private void Awake()
	{
		playerTalkTips.SetActive(value: false);
		initChatPosY = backGround.transform.localPosition.y;
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
		if (playerTalkTips.activeSelf)
		{
			mCurrentTime += Time.deltaTime;
			if (mCurrentTime > showTime)
			{
				playerTalkTips.SetActive(value: false);
			}
		}
	}

	public void TalkInScene(ChatRoomMsgData data)
	{
		mCurrentTime = 0f;
		string content = data.content;
		textAndFaceItem.Formart(content);
		// Example: a text height of 60 gives a background 100 high, raised 80 above its starting
		// y.
		backGround.height = textAndFaceItem.height + 40;
		float y = initChatPosY + (float)textAndFaceItem.height + 20f;
		backGround.transform.localPosition = new Vector3(backGround.transform.localPosition.x, y, backGround.transform.localPosition.z);
		UIAnchor anchor = textAndFaceItem.GetComponent<UIAnchor>();
		if (anchor != null)
		{
			anchor.enabled = true;
		}
		playerTalkTips.SetActive(value: true);
	}
}
