// Stand-in for the Unity engine's Animation component (legacy clips): it keeps named clips and
// which one plays since when; a clip that plays once stops after its length in game time. Nothing
// is posed or drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    /// <summary>One clip on an Animation: where it is in its clip and how fast it runs.</summary>
    public class AnimationState
    {
        internal AnimationClip clip;
        internal float startTime;
        internal bool playing;
        internal Animation owner;
        private float mTime;
        /// <summary>The name the clip was added under.</summary>
        public string name;
        public float speed = 1f;

        /// <summary>Seconds into the clip (game time since Play, times speed).</summary>
        public float time
        {
            get { return playing ? mTime + (Time.time - startTime) * speed : mTime; }
            set
            {
                mTime = value;
                startTime = Time.time;
            }
        }

        internal bool Running()
        {
            if (!playing)
            {
                return false;
            }
            // The component's wrap mode is read now, so a mode set right after Play still applies.
            if ((owner.wrapMode == WrapMode.Once || owner.wrapMode == WrapMode.Default) && time >= clip.length)
            {
                playing = false;
            }
            return playing;
        }
    }

    /// <summary>Enumerates its clips' states (foreach AnimationState state in animation).</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        private Queue<string> mQueued = new Queue<string>();

        public WrapMode wrapMode;
        public AnimationCullingType cullingType;
        public bool playAutomatically = true;

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.clip = clip;
            state.owner = this;
            state.name = newName;
            mStates[newName] = state;
        }

        /// <summary>Takes the clip of that name off.</summary>
        public void RemoveClip(string clipName)
        {
            mStates.Remove(clipName);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(mStates.Values).GetEnumerator();
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state;
            return mStates.TryGetValue(name, out state) ? state.clip : null;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return mStates.TryGetValue(name, out state) ? state : null;
            }
        }

        /// <summary>Stops the other clips and plays this one from the start; false if it is unknown.</summary>
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                Debug.Log("Animation clip not found: " + name);
                return false;
            }
            foreach (AnimationState other in mStates.Values)
            {
                other.playing = false;
            }
            mQueued.Clear();
            state.time = 0f;
            state.playing = true;
            return true;
        }

        /// <summary>Stops every clip (and forgets the queued ones).</summary>
        public void Stop()
        {
            foreach (AnimationState state in mStates.Values)
            {
                state.playing = false;
            }
            mQueued.Clear();
        }

        /// <summary>No blending is shown, so a cross-fade is a switch.</summary>
        public void CrossFade(string name)
        {
            Play(name);
        }

        /// <summary>Plays the clip once the clips playing now have ended.</summary>
        public AnimationState CrossFadeQueued(string name)
        {
            if (!isPlaying)
            {
                Play(name);
            }
            else
            {
                mQueued.Enqueue(name);
            }
            return this[name];
        }

        public bool IsPlaying(string name)
        {
            UpdateQueue();
            AnimationState state = this[name];
            return state != null && state.Running();
        }

        public bool isPlaying
        {
            get
            {
                UpdateQueue();
                return AnyRunning();
            }
        }

        private bool AnyRunning()
        {
            foreach (AnimationState state in mStates.Values)
            {
                if (state.Running())
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateQueue()
        {
            if (mQueued.Count > 0 && !AnyRunning())
            {
                string next = mQueued.Dequeue();
                Queue<string> rest = new Queue<string>(mQueued);
                Play(next);
                mQueued = rest;
            }
        }
    }
}
