// Stand-in for AGE, the outside action (timeline) library: an action named after its asset path
// plays on the objects it is given. Nothing is animated here: an action tells its objects
// onPlayActionBegin when it starts and onPlayActionEnd when its length has passed. An action's
// asset (Resources/<path>.txt, if there is one) holds its event track: each line "end Method"
// sends that message to the action's objects when the action has played to its end.
using System.Collections.Generic;
using UnityEngine;

namespace AGE
{
    public class Action
    {
        private GameObject[] mObjects;
        private Dictionary<string, object> mRefParams = new Dictionary<string, object>();
        private Dictionary<string, bool> mResources = new Dictionary<string, bool>();
        private bool mPlaying;
        private bool mStopped;
        private float mTime;

        /// <summary>The asset path the action was played from.</summary>
        public string actionName;

        /// <summary>Seconds the action lasts (its asset gives none here, so it ends at once).</summary>
        public float length;

        /// <summary>Plays again from the start each time it ends.</summary>
        public bool loop;

        /// <summary>Removed from the manager when it ends.</summary>
        public bool autoDestroy;

        public Action(string name, GameObject[] objects)
        {
            actionName = name;
            mObjects = objects ?? new GameObject[0];
            mResources[name] = true;
        }

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public bool isStopped
        {
            get { return mStopped; }
        }

        /// <summary>A named value the action's events read (e.g. "_Layer").</summary>
        public void SetRefParam(string name, object value)
        {
            mRefParams[name] = value;
        }

        public object GetRefParam(string name)
        {
            object value;
            mRefParams.TryGetValue(name, out value);
            return value;
        }

        /// <summary>The resources the action loaded (path: still in use).</summary>
        public Dictionary<string, bool> GetAssociatedResources()
        {
            return mResources;
        }

        public void Play()
        {
            if (mStopped)
            {
                return;
            }
            if (mTime == 0f && !mPlaying)
            {
                Tell("onPlayActionBegin");
            }
            mPlaying = true;
        }

        public void Pause()
        {
            mPlaying = false;
        }

        /// <summary>Ends the action at once; its objects are told onPlayActionEnd.</summary>
        public void Stop()
        {
            if (mStopped)
            {
                return;
            }
            mPlaying = false;
            mStopped = true;
            Tell("onPlayActionEnd");
        }

        /// <summary>Advances the action; true while it still runs.</summary>
        internal bool Update(float deltaTime)
        {
            if (mStopped)
            {
                return false;
            }
            if (!mPlaying)
            {
                return true;
            }
            mTime += deltaTime;
            if (mTime < length)
            {
                return true;
            }
            if (loop)
            {
                mTime = 0f;
                Tell("onPlayActionEnd");
                Tell("onPlayActionBegin");
                return true;
            }
            Stop();
            TellEndEvents();
            return false;
        }

        /// <summary>Sends the "end" messages of the action's asset to its objects.</summary>
        private void TellEndEvents()
        {
            TextAsset asset = Resources.Load(actionName) as TextAsset;
            if (asset == null)
            {
                return;
            }
            foreach (string raw in asset.text.Split('\n'))
            {
                string[] words = raw.Trim().Split(' ');
                if (words.Length == 2 && words[0] == "end")
                {
                    Tell(words[1]);
                }
            }
        }

        private void Tell(string message)
        {
            for (int i = 0; i < mObjects.Length; i++)
            {
                if (mObjects[i] != null)
                {
                    mObjects[i].SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
