using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// Runs one guide: its steps one after another, each a component added to this object through
/// NewbieGuideManager.addScriptDelegate. A done step is removed and the next started; a step that
/// has not found what it points at within TIME_OUT seconds (of real time, the game may be stopped)
/// gives the guide up, unless it turns its time-out off.
/// </summary>
public class NewbieGuideScriptControl : MonoBehaviour
{
    public delegate NewbieGuideBaseScript AddScriptDelegate(NewbieGuideScriptType type, GameObject gameObject);

    private const float TIME_OUT = 10f;

    private NewbieGuideConf mGuideConf;
    private int mScriptIndex;
    private NewbieGuideBaseScript mCurrentScript;
    private float mWaitTime;

    public NewbieGuideBaseScript currentScript
    {
        get { return mCurrentScript; }
    }

    public bool isRunning
    {
        get { return mGuideConf != null; }
    }

    /// <summary>Starts the guide at its first step.</summary>
    public void StartGuide(NewbieGuideConf conf)
    {
        StopGuide();
        mGuideConf = conf;
        mScriptIndex = -1;
        StartNextScript();
    }

    /// <summary>Ends the guide where it is, without completing it.</summary>
    public void StopGuide()
    {
        if (mCurrentScript != null)
        {
            mCurrentScript.Stop();
            Object.Destroy(mCurrentScript);
            mCurrentScript = null;
        }
        mGuideConf = null;
    }

    /// <summary>Passes a skip condition to the running step; true when it completed the step.</summary>
    public bool CheckSkipCondition(NewbieGuideSkipConditionType type, uint[] param)
    {
        return mCurrentScript != null && mCurrentScript.TrySkip(type, param);
    }

    /// <summary>A step reports itself done: it is removed and the next one starts.</summary>
    public void OnScriptComplete(NewbieGuideBaseScript script)
    {
        if (script != mCurrentScript)
        {
            return;
        }
        MonoSingleton<NewbieGuideManager>.GetInstance().SetScriptComplete(script.conf.dwID);
        Object.Destroy(script);
        mCurrentScript = null;
        StartNextScript();
    }

    private void StartNextScript()
    {
        NewbieGuideConf guide = mGuideConf;
        while (mGuideConf == guide)
        {
            mScriptIndex++;
            if (guide.ScriptIds == null || mScriptIndex >= guide.ScriptIds.Length)
            {
                mGuideConf = null;
                MonoSingleton<NewbieGuideManager>.GetInstance().OnGuideComplete(guide);
                return;
            }
            NewbieGuideScriptConf scriptConf = Singleton<NewbieGuideDataManager>.GetInstance().GetScriptConf(guide.ScriptIds[mScriptIndex]);
            if (scriptConf == null)
            {
                ssLogger.LogError(string.Format("NewbieGuide {0}: no step {1}", guide.dwID, guide.ScriptIds[mScriptIndex]));
                continue;
            }
            NewbieGuideBaseScript script = null;
            if (NewbieGuideManager.addScriptDelegate != null)
            {
                script = NewbieGuideManager.addScriptDelegate((NewbieGuideScriptType)scriptConf.wType, gameObject);
            }
            if (script == null)
            {
                ssLogger.LogError(string.Format("NewbieGuide {0}: no script for step {1} of type {2}", guide.dwID, scriptConf.dwID, scriptConf.wType));
                continue;
            }
            mCurrentScript = script;
            mWaitTime = 0f;
            // A step may complete while it starts; the loop then goes on only if that started no
            // other guide and left no step running.
            script.StartScript(this, scriptConf);
            if (mCurrentScript != null)
            {
                return;
            }
        }
    }

    private void Update()
    {
        if (mCurrentScript == null || mCurrentScript.initialized || !mCurrentScript.CheckTimeOut())
        {
            return;
        }
        mWaitTime += Time.unscaledDeltaTime;
        if (mWaitTime > TIME_OUT)
        {
            ssLogger.LogError(string.Format("NewbieGuide {0}: step {1} timed out", mGuideConf.dwID, mCurrentScript.conf.dwID));
            StopGuide();
        }
    }
}
