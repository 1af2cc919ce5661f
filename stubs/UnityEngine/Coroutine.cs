// Stand-in for the Unity engine: coroutines and what they can yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        public bool isDone { get { return m_isDone; } }
        /// <summary>
        /// Only ever 0 or 1, jumping to 1 when the load finishes; Unity also reports values in
        /// between.
        /// </summary>
        public float progress { get { return m_isDone ? 1f : 0f; } }
    }

    /// <summary>A started coroutine: a stack of enumerators (nested ones on top) and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal bool done;
        internal int frame = -1;

        internal void Stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: www.Wait(); return true;
                // WaitForFixedUpdate lands here as well, so it resumes in the next frame's
                // coroutine pass after Update; Unity resumes it after FixedUpdate.
                default: return true;
            }
        }

        /// <summary>Runs the coroutine until its next yield (or its end).</summary>
        internal void Advance()
        {
            frame = Time.m_frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
