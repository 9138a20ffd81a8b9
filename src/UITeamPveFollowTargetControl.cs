using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The name tags that follow the members, small monsters and crystals on the team map; a
/// member's tag is kept by its role id so it can be taken away when the member leaves.
/// </summary>
public class UITeamPveFollowTargetControl : UIBaseControl
{
    public GameObject nameLabelPrefab;

    private DictionaryView<ulong, GameObject> mRoleDic = new DictionaryView<ulong, GameObject>();

    /// <summary>A tag with the member's name over its head point.</summary>
    public void InitPlayer(Character character, Transform headPoint)
    {
        if (character == null || headPoint == null)
        {
            return;
        }
        GameObject tag = InitObjName(character.name, headPoint);
        if (tag == null)
        {
            return;
        }
        GameObject old;
        if (mRoleDic.TryGetValue(character.code, out old) && old != null)
        {
            Object.Destroy(old);
        }
        mRoleDic[character.code] = tag;
    }

    /// <summary>A tag with a name over a point (a monster's or a crystal's); null without a label prefab.</summary>
    public GameObject InitObjName(string name, Transform headPoint)
    {
        if (nameLabelPrefab == null || headPoint == null)
        {
            return null;
        }
        GameObject followRoot = new GameObject();
        followRoot.name = "FollowTarget_" + name;
        UITools.ResetParent(followRoot.transform, transform);
        UIFollowTarget follow = followRoot.AddComponent<UIFollowTarget>();
        follow.gameCamera = Camera.main;
        follow.uiCamera = MonoSingleton<UITeamPveManager>.GetInstance().uiCamera;
        follow.target = headPoint;

        GameObject nameLabel = Object.Instantiate(nameLabelPrefab) as GameObject;
        UITools.ResetParent(nameLabel.transform, followRoot.transform);
        UILabel label = nameLabel.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = name;
        }
        return followRoot;
    }

    /// <summary>Takes the member's tag away.</summary>
    public void DeleteRole(ulong code)
    {
        GameObject tag;
        if (mRoleDic.TryGetValue(code, out tag) && tag != null)
        {
            Object.Destroy(tag);
        }
        mRoleDic.Remove(code);
    }
}
