using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The summon beasts the player owns, the one following the leader, and the raid (fragment grab)
/// counters and last raid the screens share.
/// </summary>
public class SummonBeastManager : MonoSingleton<SummonBeastManager>
{
    public delegate void GrabChangeDelegate();

    /// <summary>Called when the count of raids done today changes.</summary>
    public event SummonBeastManager.GrabChangeDelegate curGrabChangeEvent;

    private ListView<SummonBeast> mSummonBeastList = new ListView<SummonBeast>();
    private uint mCurrentSummonBeastId;
    private int mCurGrabTimes;

    /// <summary>Raids allowed today.</summary>
    public int totalGrabTimes;
    /// <summary>Times the player was raided today, and the most allowed.</summary>
    public int curGrabedTimes;
    public int totalGrabedTimes;
    /// <summary>Raid attempts bought today.</summary>
    public uint buyGrabTimes;
    /// <summary>The fragment the raid screens are after.</summary>
    public uint summonChipItemID;
    /// <summary>The name and character of the player being raided.</summary>
    public string grabRoleName;
    public uint characterResId;
    /// <summary>Whether the raid was started from a mail.</summary>
    public bool bMailGrab;
    /// <summary>The outcome of the last raid.</summary>
    public CSDoRobSummonBeastChipRes grabRes;

    /// <summary>Told the players that may be raided for summonChipItemID, and the tutorial flag the request carried.</summary>
    public delegate void CSGetPlayerListDelegate(RobSummonBeastChipPlayerList playerList, sbyte newBie);

    private RobSummonBeastChipPlayerList mGrabPlayerList;
    private CSGetPlayerListDelegate mGetPlayerListCallback;

    /// <summary>Raids done today; setting it tells curGrabChangeEvent.</summary>
    public int curGrabTimes
    {
        get
        {
            return mCurGrabTimes;
        }
        set
        {
            mCurGrabTimes = value;
            if (curGrabChangeEvent != null)
            {
                curGrabChangeEvent();
            }
        }
    }

    /// <summary>Replaces the owned beasts with those of the login reply.</summary>
    public void Refresh(CSSummonBeastInfo[] infos)
    {
        mSummonBeastList.Clear();
        if (infos == null)
        {
            return;
        }
        for (int i = 0; i < infos.Length; i++)
        {
            CSSummonBeastInfo info = infos[i];
            if (info == null || info.dwSummonBeastID == 0)
            {
                continue;
            }
            SummonBeast summonBeast = new SummonBeast(info.dwSummonBeastID, info.dwLevel);
            summonBeast.diamondStrengthTime = info.dwDiamondStrengthTime;
            summonBeast.skillUseCount = info.dwSkillUseCount;
            summonBeast.skillCDEndTime = info.ullSkillCDEndTime;
            mSummonBeastList.Add(summonBeast);
        }
    }

    /// <summary>The following beast given by the login reply: the leader's (first) attribute entry.</summary>
    public void SetCurrentSummonBeast(RoleAttrInfo[] infos)
    {
        mCurrentSummonBeastId = (infos != null && infos.Length > 0 && infos[0] != null) ? infos[0].dwSummonBeastID : 0u;
    }

    /// <summary>Sets the beast following the leader (0: none).</summary>
    public void SetCurrentSummonBeast(uint id)
    {
        mCurrentSummonBeastId = id;
    }

    public uint GetCurrentSummonBeastId()
    {
        return mCurrentSummonBeastId;
    }

    /// <summary>The owned beast following the leader, or null.</summary>
    public SummonBeast GetCurrentSummonBeast()
    {
        return GetSummonBeast(mCurrentSummonBeastId);
    }

    /// <summary>The owned beast of that id, or null.</summary>
    public SummonBeast GetSummonBeast(uint id)
    {
        for (int i = 0; i < mSummonBeastList.Count; i++)
        {
            if (mSummonBeastList[i].summonBeastId == id)
            {
                return mSummonBeastList[i];
            }
        }
        return null;
    }

    public bool HasSummonBeast(uint id)
    {
        return GetSummonBeast(id) != null;
    }

    /// <summary>The owned beasts.</summary>
    public ListView<SummonBeast> GetSummonBeastList()
    {
        return mSummonBeastList;
    }

    /// <summary>Adds a newly summoned beast at that level (the one owned already, if any, is raised to it).</summary>
    public SummonBeast AddSummonBeast(uint id, uint level)
    {
        SummonBeast summonBeast = GetSummonBeast(id);
        if (summonBeast != null)
        {
            summonBeast.Level = level;
            return summonBeast;
        }
        summonBeast = new SummonBeast(id, level);
        mSummonBeastList.Add(summonBeast);
        return summonBeast;
    }

    /// <summary>A beast may not be raised above twice the leader's level.</summary>
    public bool SummonBeastLevelCanStrengthen(uint level)
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        uint roleLevel = leader == null ? 0u : leader.Level;
        return level <= roleLevel * 2u;
    }

    /// <summary>
    /// For each beast of the type list: whether it can be raised now (owned, below its top level and
    /// the leader's limit, fragments and gold enough).
    /// </summary>
    public bool[] GetSummonBeastStrenthenEnable()
    {
        List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
        bool[] enable = new bool[typeList.Count];
        long money = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
        for (int i = 0; i < typeList.Count; i++)
        {
            SummonBeast summonBeast = GetSummonBeast(typeList[i]);
            if (summonBeast == null)
            {
                continue;
            }
            uint nextLevel = summonBeast.Level + 1;
            SummonBeastDataManager data = Singleton<SummonBeastDataManager>.GetInstance();
            enable[i] = nextLevel <= data.GetSummonBeastMaxLevel(summonBeast.summonBeastId)
                        && SummonBeastLevelCanStrengthen(nextLevel)
                        && data.CheckSummonBeastMaterialEnough(summonBeast.summonBeastId, nextLevel)
                        && money >= data.GetSummonBeastCostMoney(summonBeast.summonBeastId, nextLevel);
        }
        return enable;
    }

    /// <summary>Whether any owned beast can be raised now.</summary>
    public bool CheckSummonBeastStrenthenEnable()
    {
        bool[] enable = GetSummonBeastStrenthenEnable();
        for (int i = 0; i < enable.Length; i++)
        {
            if (enable[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The players that may be raided for summonChipItemID, told to callback: with useKept, the
    /// list kept from the last request when there is one, else (or without useKept) a new list
    /// from the server. newbieGuide marks the request as the tutorial's.
    /// </summary>
    public void GetGrabPalyerList(CSGetPlayerListDelegate callback, bool newbieGuide, bool useKept)
    {
        // From now on a raid's reply plays the raid's intro (until UnRegisterROBSUMMONBEASTNotification).
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.kCSDoRobSummonBeastChipRes, OnDoRobRes);
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.kCSDoRobSummonBeastChipRes, OnDoRobRes);
        if (useKept && mGrabPlayerList != null)
        {
            if (callback != null)
            {
                callback(mGrabPlayerList, (sbyte)(newbieGuide ? 1 : 0));
            }
            return;
        }
        mGetPlayerListCallback = callback;
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.kCSGetRobSummonBeastChipPlayerListReq);
        msg.stBody.stCSGetRobSummonBeastChipPlayerListReq.dwSummonChipItemID = summonChipItemID;
        msg.stBody.stCSGetRobSummonBeastChipPlayerListReq.chNewBieFlag = (sbyte)(newbieGuide ? 1 : 0);
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnGetGrabPlayerListRes);
    }

    private void OnGetGrabPlayerListRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSGetRobSummonBeastChipPlayerListRes == null)
        {
            return;
        }
        CSGetRobSummonBeastChipPlayerListRes res = msg.stBody.stCSGetRobSummonBeastChipPlayerListRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SummonBeastGrabListFail", res.iResult), null);
            return;
        }
        mGrabPlayerList = res.stPlayerList;
        CSGetPlayerListDelegate callback = mGetPlayerListCallback;
        mGetPlayerListCallback = null;
        if (callback != null)
        {
            callback(mGrabPlayerList, res.chNewBieFlag);
        }
    }

    /// <summary>A raid that took place (result 0) plays the intro on the raided player's character; its end shows the outcome.</summary>
    private void OnDoRobRes(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stBody.stCSDoRobSummonBeastChipRes != null && msg.stBody.stCSDoRobSummonBeastChipRes.iResult == 0)
        {
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabStartControl.SendNotification("infoGrabStartPlay", characterResId);
        }
    }

    /// <summary>
    /// Drops what the raid screens asked for: the kept player list, a list still awaited, the last
    /// raid's outcome, and the intro on a raid's reply.
    /// </summary>
    public void UnRegisterROBSUMMONBEASTNotification()
    {
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.kCSDoRobSummonBeastChipRes, OnDoRobRes);
        mGrabPlayerList = null;
        mGetPlayerListCallback = null;
        grabRes = null;
    }

    /// <summary>Told the action playing on a beast model that was built or set idle.</summary>
    public delegate void SummonBeastMeshCreated(AGE.Action action);

    private const string MeshPrefabPath = "Prefabs/SummonBeast/Summon_Monster";
    private const string IdleActionPath = "Actions/hallscene/Summon/Summon_Monster{0}_Idle";

    /// <summary>The beast each built model shows.</summary>
    private Dictionary<UnityEngine.Transform, uint> mMeshBeastIds = new Dictionary<UnityEngine.Transform, uint>();

    /// <summary>What the owned beasts' passive buffs add together, per BattleEnum.FightProType (see ResetAddProperty).</summary>
    private Dictionary<ushort, uint> mAddProperties = new Dictionary<ushort, uint>();

    /// <summary>
    /// Whether the beast of that id is shown on the summon beast screens: it is owned, or it has a
    /// table row whose unlock (dwUnlockID, 0: none) the player has reached.
    /// </summary>
    public bool IsDisplay(uint id)
    {
        if (HasSummonBeast(id))
        {
            return true;
        }
        PkgData.SummonBeastData data = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastData(id);
        if (data == null)
        {
            return false;
        }
        return data.dwUnlockID == 0 || Singleton<UnlockDataManager>.GetInstance().CheckUnlock((UNLOCK_ID_MACRO)data.dwUnlockID, false, -1f);
    }

    /// <summary>
    /// Builds the model of summonBeast (Resources/Prefabs/SummonBeast/Summon_Monster&lt;id&gt;; missing
    /// art gives an empty one) as the child "Mesh" of parent on its layer, with a collider for taps
    /// when withCollider, and plays idleBeast's idle action on it (see SummonBeastPlayIdle).
    /// </summary>
    public UnityEngine.Transform LoadSummonBeastMesh(SummonBeast summonBeast, UnityEngine.Transform parent, SummonBeastMeshCreated onCreated, SummonBeast idleBeast, bool withCollider)
    {
        if (summonBeast == null || parent == null)
        {
            return null;
        }
        UnityEngine.GameObject prefab = ResourceLoader.Load(MeshPrefabPath + summonBeast.summonBeastId) as UnityEngine.GameObject;
        UnityEngine.GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject : new UnityEngine.GameObject();
        go.name = "Mesh";
        go.transform.parent = parent;
        go.transform.localPosition = UnityEngine.Vector3.zero;
        go.transform.localRotation = UnityEngine.Quaternion.identity;
        go.transform.localScale = UnityEngine.Vector3.one;
        if (go.GetComponentInChildren<UnityEngine.Animation>() == null)
        {
            go.AddComponent<UnityEngine.Animation>();
        }
        if (withCollider && go.GetComponentInChildren<UnityEngine.Collider>() == null)
        {
            go.AddComponent<UnityEngine.BoxCollider>();
        }
        NGUITools.SetLayer(go, parent.gameObject.layer);
        mMeshBeastIds[go.transform] = (idleBeast != null ? idleBeast : summonBeast).summonBeastId;
        SummonBeastPlayIdle(go.transform, onCreated);
        return go.transform;
    }

    /// <summary>
    /// Plays the idle action of the beast a model built by LoadSummonBeastMesh shows
    /// (Actions/hallscene/Summon/Summon_Monster&lt;id&gt;_Idle, looping, on the model's layer) and tells
    /// onCreated the action (null for a model it did not build).
    /// </summary>
    public void SummonBeastPlayIdle(UnityEngine.Transform mesh, SummonBeastMeshCreated onCreated)
    {
        uint id;
        AGE.Action action = null;
        if (mesh != null && mMeshBeastIds.TryGetValue(mesh, out id))
        {
            action = AGE.ActionManager.Instance.PlayAction(string.Format(IdleActionPath, id), false, true, mesh.gameObject);
            if (action != null)
            {
                action.SetRefParam("_Layer", mesh.gameObject.layer);
            }
        }
        if (onCreated != null)
        {
            onCreated(action);
        }
    }

    /// <summary>
    /// Works out again, after a beast was summoned or raised, what the owned beasts' passive buffs
    /// add per fight property: dwValue + dwLevelAddition for each level above 1.
    /// </summary>
    public void ResetAddProperty()
    {
        mAddProperties.Clear();
        for (int i = 0; i < mSummonBeastList.Count; i++)
        {
            SummonBeast beast = mSummonBeastList[i];
            if (beast == null || beast.summonBeastData == null)
            {
                continue;
            }
            PkgData.SummonBeastBufItem[] bufs = beast.summonBeastData.astBuf;
            for (int j = 0; j < bufs.Length; j++)
            {
                if (bufs[j] == null || bufs[j].wFightProp == 0)
                {
                    continue;
                }
                uint value = bufs[j].dwValue + bufs[j].dwLevelAddition * (beast.Level > 0 ? beast.Level - 1 : 0);
                uint sum;
                mAddProperties.TryGetValue(bufs[j].wFightProp, out sum);
                mAddProperties[bufs[j].wFightProp] = sum + value;
            }
        }
    }
}
