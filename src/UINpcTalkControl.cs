using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talk bubbles over hall characters (NPCs, the summon beast). Each ShowTalk makes a bubble that
/// follows its target on screen and returns its id (never 0); RemoveTalk takes it away. The line
/// shown is the Localization text "NPC_TALK_&lt;talk id&gt;".
/// </summary>
public class UINpcTalkControl : UIBaseControl
{
    /// <summary>The bubble: a label (on it or a child) shows the line. A blank label when not set.</summary>
    public GameObject bubblePrefab;

    /// <summary>Seconds a bubble that does not stay shows.</summary>
    public float showDuration = 3f;

    private class Talk
    {
        public GameObject bubble;
        public float hideTime;
        public bool stay;
        public CommonVoidEvent onClick;
        public bool clickClose;
    }

    private Dictionary<uint, Talk> mTalks = new Dictionary<uint, Talk>();
    private uint mNextId = 1u;

    /// <summary>
    /// Shows talk line talkId over target (offset in world units), placed on the UI through the
    /// two cameras. stay: shown until RemoveTalk (otherwise showDuration seconds); clickClose: a tap
    /// closes it; onClick: run on a tap; follow: the bubble keeps following the target as it moves.
    /// </summary>
    public uint ShowTalk(Transform target, uint talkId, Camera uiCamera, Camera worldCamera, Vector3 offset, bool stay, bool clickClose, CommonVoidEvent onClick, bool follow)
    {
        if (!controlEnabled)
        {
            controlEnabled = true;
        }
        GameObject bubble = bubblePrefab != null ? (GameObject)Object.Instantiate(bubblePrefab, transform) : new GameObject();
        bubble.name = "Talk" + mNextId;
        bubble.transform.parent = transform;
        UILabel label = bubble.GetComponentInChildren<UILabel>();
        if (label == null)
        {
            label = bubble.AddComponent<UILabel>();
        }
        label.text = Localization.instance.Get("NPC_TALK_" + talkId);
        UIFollowTarget followTarget = bubble.AddComponent<UIFollowTarget>();
        followTarget.target = target;
        followTarget.gameCamera = worldCamera;
        followTarget.uiCamera = uiCamera;
        followTarget.targetOffset = offset;
        followTarget.enabled = follow;
        Talk talk = new Talk();
        talk.bubble = bubble;
        talk.stay = stay;
        talk.hideTime = Time.time + showDuration;
        talk.onClick = onClick;
        talk.clickClose = clickClose;
        uint id = mNextId++;
        mTalks[id] = talk;
        UIEventListener.Get(bubble).onClick = delegate(GameObject go) { TalkClickHandler(id); };
        return id;
    }

    /// <summary>Takes the bubble of that id away (nothing when it is gone already).</summary>
    public void RemoveTalk(uint id)
    {
        Talk talk;
        if (mTalks.TryGetValue(id, out talk))
        {
            mTalks.Remove(id);
            if (talk.bubble != null)
            {
                Object.Destroy(talk.bubble);
            }
        }
    }

    private void TalkClickHandler(uint id)
    {
        Talk talk;
        if (!mTalks.TryGetValue(id, out talk))
        {
            return;
        }
        if (talk.onClick != null)
        {
            talk.onClick();
        }
        if (talk.clickClose)
        {
            RemoveTalk(id);
        }
    }

    protected override void Update()
    {
        List<uint> expired = null;
        foreach (KeyValuePair<uint, Talk> pair in mTalks)
        {
            if (!pair.Value.stay && Time.time >= pair.Value.hideTime)
            {
                if (expired == null)
                {
                    expired = new List<uint>();
                }
                expired.Add(pair.Key);
            }
        }
        if (expired != null)
        {
            for (int i = 0; i < expired.Count; i++)
            {
                RemoveTalk(expired[i]);
            }
        }
    }

    protected override void OnDispose()
    {
        List<uint> ids = new List<uint>(mTalks.Keys);
        for (int i = 0; i < ids.Count; i++)
        {
            RemoveTalk(ids[i]);
        }
    }
}
