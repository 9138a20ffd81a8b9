/*
 * Draws name labels and chat bubbles above characters on the family map. Awake returns a leftover
 * bubble to the pool and preloads MAX_TALK_NUM_IN_FAMILY bubble instances into
 * PlayerTalkControlManager. It then subscribes to in-scene family chat. InitRole builds one
 * hierarchy per character: a move object, a FollowHeadTargetRoot that tracks the head point, and a
 * name label. It stores the move object by role code in mRoleDic, which DeleteRole and
 * SwitchFollowTargetItem use to find it. familyMsgHandler shows a message in a bubble under the
 * sender's FollowHeadTargetRoot.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyMapFollowTargetPanel : UIBasePanel
{
    public GameObject nameLabelPrefab;
    public string playerTalkControlPath = "UIPrefabs/Family/PlayerTalkControl";
    /// <summary>
    /// Maps a role code to that character's move-object transform. Calling InitRole again for the
    /// same code replaces the entry, and the earlier object is no longer reachable through the
    /// dictionary.
    /// </summary>
    private DictionaryView<ulong, Transform> mRoleDic = new DictionaryView<ulong, Transform>();

    void Awake()
    {
        //场景中只允许特定数量的说话框
        if (0 != MonoSingleton<PlayerTalkControlManager>.GetInstance().GetItemListCount())
        {
            // Only the child named with index 0 is looked up and freed here.
            Transform trans = base.transform.FindChild("PlayerTalkControl_" + 0);
            if (null != trans)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(trans.gameObject);
            }
        }

        //预加载说话框
        int conID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(playerTalkControlPath, (uint)MonoSingleton<PlayerTalkControlManager>.GetInstance().MAX_TALK_NUM_IN_FAMILY);
        // Creates the same number of instances the pool was sized for. They are named
        // PlayerTalkControl_0 up to count minus one, which is the naming the check above searches
        // for, and each is registered with the manager.
        for (int i = 0; i < MonoSingleton<PlayerTalkControlManager>.GetInstance().MAX_TALK_NUM_IN_FAMILY; ++i)
        {
            GameObject talkObj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(conID, this.transform, true, true, true, true);
            talkObj.name = "PlayerTalkControl_" + i;
            MonoSingleton<PlayerTalkControlManager>.GetInstance().AddItem(talkObj.GetComponent<PlayerTalkControl>());
        }

        // Paired with the unsubscribe in OnDestroy.
        MonoSingleton<ChatRoomManager>.GetInstance().familyMsgInSceneEvent += familyMsgHandler;
    }


    public void InitRole(Character characterData, Transform headPoint)
    {
        // Both values are required; without them the method logs an error and creates nothing.
        if (characterData == null || headPoint == null)
        {
            ssLogger.LogError("UIFamilyMapFollowTargetPanel characterData == null || headPoint == null");
            return;
        }

        GameObject MoveObj = new GameObject();
        Transform moveObjTransform = MoveObj.transform;
        UITools.ResetParent(moveObjTransform, this.transform);
        MoveObj.name = "moveObj_" + characterData.name;

        // DeleteRole and familyMsgHandler find this child by the name FollowHeadTargetRoot, so
        // renaming it breaks both.
        GameObject followRoot = new GameObject();
        followRoot.name = "FollowHeadTargetRoot";
        UITools.ResetParent(followRoot.transform, moveObjTransform);
        UIFollowTarget follow = followRoot.AddComponent<UIFollowTarget>();
        // The follow component maps the head point from the main world camera into the family UI
        // camera.
        follow.gameCamera = Camera.main;
        follow.uiCamera = MonoSingleton<UIFamilyManager>.GetInstance().uiCamera;
        follow.target = headPoint;

        GameObject nameLabel = Instantiate(nameLabelPrefab) as GameObject;
        UITools.ResetParent(nameLabel.transform, follow.transform);

        string ccc = string.Empty;
        UILabel label = nameLabel.GetComponent<UILabel>();
        // The local leader sees only their own name. Other characters with in-map info get their
        // position in angle brackets on one line and their name on the next; characters without
        // that info show only the name.
        if (characterData.code == MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code)//本身
        {
            label.text = characterData.name;
        }
        else
        {
            FamilyInMapMemberInfo info = MonoSingleton<FamilyMapManager>.GetInstance().GetInMapInfoByRoleID(characterData.code);
            if (null != info)//角色头顶职位显示
            {
                ccc = FamilyManager.GetPositionString(info.position);
                label.text = "<" + ccc + ">" + "\n" + characterData.name;
            }
            else
            {
                label.text = characterData.name;
            }
        }
        this.mRoleDic[characterData.code] = moveObjTransform;
    }

    public void DeleteRole(ulong code)
    {
        Transform trans;
        if (this.mRoleDic.TryGetValue(code, out trans))
        {
            //先判断括图是否在说话
            Transform followTrans = trans.gameObject.transform.FindChild("FollowHeadTargetRoot");

            // Before the character is destroyed, any bubble under its root has its PlayerTalkTips
            // hidden and is moved back under this panel. This way the bubble is not destroyed with
            // the character and can be used again.
            GameObject talkControl = MonoSingleton<PlayerTalkControlManager>.GetInstance().IsHaveTalkControl(followTrans);
            if (talkControl)
            {
                talkControl.gameObject.transform.Find("PlayerTalkTips").gameObject.SetActive(false);
                UITools.ResetParent(talkControl.transform, this.transform);
            }

            trans.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(trans.gameObject);
        }
        // Runs even when the code was not found, and has no effect in that case.
        this.mRoleDic.Remove(code);
    }

    //切换行走目标显示
    public void SwitchFollowTargetItem(ulong code, bool visible)
    {
        Transform trans;
        if (mRoleDic.TryGetValue(code, out trans))
        {
            // Hides or shows the whole hierarchy for that character, including the label and any
            // bubble under it.
            trans.gameObject.SetActive(visible);
        }
    }

    //家族消息处理
    private void familyMsgHandler(ChatRoomMsgData data)
    {
        //角色销毁后头顶显示上线
        if (this == null)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so an
            // event that arrives after destruction is ignored.
            return;
        }

        Transform trans;
        if (this.mRoleDic.TryGetValue(data.roleID, out trans))
        {
            //先判断括图是否在说话
            Transform followTrans = trans.gameObject.transform.FindChild("FollowHeadTargetRoot");

            //第一个if判断是否说话，第二个去取第一个可用的对象池对象
            GameObject talkControl = MonoSingleton<PlayerTalkControlManager>.GetInstance().IsHaveTalkControl(followTrans);
            // A bubble already under this character is reused, so one character shows at most one
            // bubble. Otherwise a free pooled bubble is moved under the character's root.
            if (talkControl != null)
            {
                talkControl.GetComponent<PlayerTalkControl>().TalkInScene(data);
            }
            else
            {
                GameObject talkObj = MonoSingleton<PlayerTalkControlManager>.GetInstance().GetCurCanUseGameObj();
                UITools.ResetParent(talkObj.transform, followTrans);
                talkObj.GetComponent<PlayerTalkControl>().TalkInScene(data);
            }
        }
    }

    void OnDestroy()
    {
        if (MonoSingleton<PlayerTalkControlManager>.HasInstance())
        {
            // Guarded by HasInstance, like the unsubscribe below, so neither call touches a
            // manager that has no instance.
            MonoSingleton<PlayerTalkControlManager>.GetInstance().DestroySelf();
        }
        if (MonoSingleton<ChatRoomManager>.HasInstance())
        {
            MonoSingleton<ChatRoomManager>.GetInstance().familyMsgInSceneEvent -= familyMsgHandler;
        }
    }
}
