// Stand-in for Unity's coroutines and yield instructions: null, WaitForSeconds(Realtime),
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, nested IEnumerators, Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// A coroutine that yields this is handled by the default case of Coroutine.Resume, so in this
    /// stub it only waits one frame like null, unlike Unity, which resumes it after the next
    /// physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen = () => true;
        Action<AsyncOperation> onCompleted;
        bool raised;
        public bool isDone
        {
            get
            {
                bool d = doneWhen();
                // The completed event fires here only when isDone is first read as true, by a
                // waiting coroutine or a caller, unlike Unity, which raises it by itself when the
                // operation finishes.
                if (d && !raised) { raised = true; onCompleted?.Invoke(this); }
                return d;
            }
        }
        public float progress => isDone ? 1f : 0f;
        public int priority { get; set; }
        /// <summary>
        /// In this stub the value is stored but never read, so isDone ignores it, unlike Unity,
        /// where false holds a scene load at progress 0.9.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { onCompleted += value; }
            remove { onCompleted -= value; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly IEnumerator first;
        internal readonly string methodName;
        internal bool stopped, done, endOfFrame;
        object waitingOn;
        float resumeAt;
        int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; first = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Started(IEnumerator routine) => ReferenceEquals(first, routine);
        internal bool Finished => done || stopped || owner.destroyed;

        internal bool Ready()
        {
            if (!endOfFrame && lastFrame == Time.frameCount) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine co: return co.Finished;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Resume()
        {
            waitingOn = null; endOfFrame = false; lastFrame = Time.frameCount;
            while (!Finished)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                var cur = top.Current;
                switch (cur)
                {
                    case WaitForSeconds w: waitingOn = w; resumeAt = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: endOfFrame = true; return;
                    case CustomYieldInstruction c: if (!c.keepWaiting) continue; waitingOn = c; return;
                    case IEnumerator e: stack.Push(e); continue;
                    case Coroutine co: if (co.Finished) continue; waitingOn = co; return;
                    case AsyncOperation op: if (op.isDone) continue; waitingOn = op; return;
                    default: return;
                }
            }
        }
    }
}
