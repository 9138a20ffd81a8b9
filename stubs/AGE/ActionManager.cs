// Stand-in for AGE's ActionManager, the outside action library's player: plays actions by asset
// path on the given objects, runs them each frame and stops them.
using System.Collections.Generic;
using UnityEngine;

namespace AGE
{
    public class ActionManager : MonoBehaviour
    {
        private static ActionManager s_Instance;
        private List<Action> mActions = new List<Action>();

        /// <summary>What loads the actions' assets; the game may set its own.</summary>
        public object ResLoader = new ActionAssetLoader();

        public static ActionManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("ActionManager");
                    Object.DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<ActionManager>();
                }
                return s_Instance;
            }
        }

        /// <summary>Starts the action at that asset path on the objects (the first is its owner).</summary>
        public Action PlayAction(string actionName, bool autoDestroy, bool loop, params GameObject[] objects)
        {
            Action action = new Action(actionName, objects);
            action.autoDestroy = autoDestroy;
            action.loop = loop;
            ActionAssetLoader loader = ResLoader as ActionAssetLoader;
            if (loader != null)
            {
                loader.LoadResource(actionName);
            }
            mActions.Add(action);
            action.Play();
            if (!loop)
            {
                StartCoroutine(WaitForEnd(action));
            }
            return action;
        }

        /// <summary>Runs while the action plays, so the engine counts the action as work still to do.</summary>
        private System.Collections.IEnumerator WaitForEnd(Action action)
        {
            while (!action.isStopped && mActions.Contains(action))
            {
                yield return null;
            }
        }

        public void StopAction(Action action)
        {
            if (action != null)
            {
                action.Stop();
                mActions.Remove(action);
            }
        }

        /// <summary>True while the action is still held by the manager and not stopped.</summary>
        public bool IsActionValid(Action action)
        {
            return action != null && !action.isStopped && mActions.Contains(action);
        }

        /// <summary>Stops every action of that name and drops its loaded asset.</summary>
        public void RemoveActionAndResource(string actionName)
        {
            for (int i = mActions.Count - 1; i >= 0; i--)
            {
                if (mActions[i].actionName == actionName)
                {
                    mActions[i].Stop();
                    mActions.RemoveAt(i);
                }
            }
            ActionAssetLoader loader = ResLoader as ActionAssetLoader;
            if (loader != null)
            {
                loader.UnloadCachedResource(actionName);
            }
        }

        private void Update()
        {
            for (int i = mActions.Count - 1; i >= 0; i--)
            {
                Action action = mActions[i];
                if (!action.Update(Time.deltaTime) && action.autoDestroy && i < mActions.Count && mActions[i] == action)
                {
                    mActions.RemoveAt(i);
                }
            }
        }
    }
}
