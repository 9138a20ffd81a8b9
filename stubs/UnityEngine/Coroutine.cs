// Stand-in for the Unity engine's coroutine types: Coroutine and the instructions a coroutine can
// yield (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, CustomYieldInstruction ...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// Unlike Unity, where this is a CustomYieldInstruction, it derives from YieldInstruction here
    /// and has no keepWaiting.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSecondsRealtime(float time)
        {
            m_Seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_Predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Gives only 0 before isDone and 1 after; Unity reports progress between the two while
            // loading, holding at 0.9 while allowSceneActivation is false.
            get { return isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation { get; set; }

        public int priority { get; set; }
    }
}
