using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The tutorial: starts a guide of the table when its trigger time comes (CheckTriggerTime) for a
/// role that has not passed the newbie dungeon, runs it with a NewbieGuideScriptControl, completes
/// the running step on its skip condition, and keeps which guides and steps are done and which
/// weak guides are on. What is done is kept in PlayerPrefs, so a guide runs once.
/// </summary>
public class NewbieGuideManager : MonoSingleton<NewbieGuideManager>
{
    private const string CompleteGuideKey = "NewbieGuideCompleteGuides";
    private const string CompleteScriptKey = "NewbieGuideCompleteScripts";
    private const string WeakGuideKey = "NewbieGuideWeakGuides";

    /// <summary>Adds the component of a step type; set at launch to NewbieGuideScriptFactory.AddScript.</summary>
    public static NewbieGuideScriptControl.AddScriptDelegate addScriptDelegate;

    private NewbieGuideScriptControl mScriptControl;
    private HashSet<uint> mCompleteGuides = new HashSet<uint>();
    private HashSet<uint> mCompleteScripts = new HashSet<uint>();
    private List<uint> mWeakGuides = new List<uint>();

    /// <summary>True while a guide runs.</summary>
    public bool isNewbieGuiding
    {
        get { return mScriptControl != null && mScriptControl.isRunning; }
    }

    /// <summary>
    /// Made ready for the role that has just logged in: a running guide ends, and what is done and
    /// the weak guides are read back.
    /// </summary>
    public void Initialize()
    {
        if (mScriptControl == null)
        {
            GameObject go = new GameObject("NewbieGuideScriptControl");
            go.transform.parent = transform;
            mScriptControl = go.AddComponent<NewbieGuideScriptControl>();
        }
        mScriptControl.StopGuide();
        Load(CompleteGuideKey, mCompleteGuides);
        Load(CompleteScriptKey, mCompleteScripts);
        mWeakGuides.Clear();
        mWeakGuides.AddRange(ReadIds(WeakGuideKey));
        Singleton<NewbieGuideDataManager>.GetInstance();
    }

    /// <summary>
    /// The trigger time has come: unless a guide runs, the first guide of the table not yet done
    /// whose trigger time it is and whose TriggerParam (none: any) equals param starts.
    /// </summary>
    public void CheckTriggerTime(NewbieGuideTriggerTimeType type, params uint[] param)
    {
        // The guides are for a role still in its tutorial: one whose login says it has passed the
        // newbie dungeon gets none.
        if (mScriptControl == null || isNewbieGuiding || MonoSingleton<LeaderCharacterManager>.GetInstance().IsNewbieDungeonFinish())
        {
            return;
        }
        ListView<NewbieGuideConf> guides = Singleton<NewbieGuideDataManager>.GetInstance().GetGuideList();
        for (int i = 0; i < guides.Count; i++)
        {
            NewbieGuideConf guide = guides[i];
            if (guide.wTriggerTime == (ushort)type && !mCompleteGuides.Contains(guide.dwID) && TriggerParamMatches(guide.TriggerParam, param))
            {
                ssLogger.Log(string.Format("NewbieGuide {0} starts on {1}", guide.dwID, type));
                mScriptControl.StartGuide(guide);
                return;
            }
        }
    }

    private static bool TriggerParamMatches(uint[] wanted, uint[] given)
    {
        if (wanted == null || wanted.Length == 0)
        {
            return true;
        }
        if (given == null || given.Length < wanted.Length)
        {
            return false;
        }
        for (int i = 0; i < wanted.Length; i++)
        {
            if (wanted[i] != given[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The event happened: the running step completes if its row names it and it accepts param.</summary>
    public void CheckSkipCondition(NewbieGuideSkipConditionType type, params uint[] param)
    {
        if (isNewbieGuiding)
        {
            mScriptControl.CheckSkipCondition(type, param);
        }
    }

    /// <summary>Turns the weak guide on; save keeps it on across logins.</summary>
    public void TriggerWeakNewbieGuide(uint id, bool save)
    {
        if (!mWeakGuides.Contains(id))
        {
            mWeakGuides.Add(id);
        }
        if (save)
        {
            SaveIds(WeakGuideKey, mWeakGuides);
        }
    }

    /// <summary>Turns the weak guide off; save keeps it off across logins.</summary>
    public void RemoveWeakGuide(uint id, bool save)
    {
        mWeakGuides.Remove(id);
        if (save)
        {
            SaveIds(WeakGuideKey, mWeakGuides);
        }
    }

    public bool IsScriptComplete(uint scriptId)
    {
        return mCompleteScripts.Contains(scriptId);
    }

    public bool IsGuideComplete(uint guideId)
    {
        return mCompleteGuides.Contains(guideId);
    }

    /// <summary>A step is done (NewbieGuideScriptControl).</summary>
    public void SetScriptComplete(uint scriptId)
    {
        if (mCompleteScripts.Add(scriptId))
        {
            SaveIds(CompleteScriptKey, new List<uint>(mCompleteScripts));
        }
    }

    /// <summary>The guide has run all its steps (NewbieGuideScriptControl).</summary>
    public void OnGuideComplete(NewbieGuideConf guide)
    {
        ssLogger.Log(string.Format("NewbieGuide {0} complete", guide.dwID));
        if (mCompleteGuides.Add(guide.dwID))
        {
            SaveIds(CompleteGuideKey, new List<uint>(mCompleteGuides));
        }
    }

    private static void Load(string key, HashSet<uint> ids)
    {
        ids.Clear();
        List<uint> saved = ReadIds(key);
        for (int i = 0; i < saved.Count; i++)
        {
            ids.Add(saved[i]);
        }
    }

    /// <summary>The ids kept under key (comma separated).</summary>
    private static List<uint> ReadIds(string key)
    {
        List<uint> ids = new List<uint>();
        string[] parts = PlayerPrefs.GetString(key, string.Empty).Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            uint id;
            if (uint.TryParse(parts[i], out id))
            {
                ids.Add(id);
            }
        }
        return ids;
    }

    private static void SaveIds(string key, List<uint> ids)
    {
        string[] parts = new string[ids.Count];
        for (int i = 0; i < ids.Count; i++)
        {
            parts[i] = ids[i].ToString();
        }
        PlayerPrefs.SetString(key, string.Join(",", parts));
    }
}
