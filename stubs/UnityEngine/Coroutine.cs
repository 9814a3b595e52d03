// Stand-in for the Unity engine's coroutine types: Coroutine and the yield instructions
// (WaitForSeconds, WaitForEndOfFrame, WaitUntil).
// A plain stand-in, not the engine: only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        internal bool done;
        internal object waitFor;
        internal bool atEndOfFrame;
        int resumeFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner;
            this.method = method;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Wait(object y)
        {
            waitFor = y;
            atEndOfFrame = y is WaitForEndOfFrame;
            resumeFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }

        internal bool Ready()
        {
            if (atEndOfFrame) return true;
            if (Time.frameCount < resumeFrame && !(waitFor is Coroutine)) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= resumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
}
