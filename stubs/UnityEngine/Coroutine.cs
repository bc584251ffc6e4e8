// Stand-in for Unity's coroutine types: Coroutine (a running iterator, stepped by PlayerLoop), the
// yield instructions WaitForSeconds/WaitForEndOfFrame, and AsyncOperation (isDone from the next frame on).
using System;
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

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        // Loads here are immediate; like Unity's they still report done only from the next frame on.
        internal int doneFrame = Time.frameCount + 1;
        public bool isDone { get { return Time.frameCount >= doneFrame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;       // what the coroutine waits for; null: the next frame
        internal float until;       // WaitForSeconds: Time.time to resume at
        internal int frame;         // the frame of the last step
        internal bool done;
        internal readonly IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }

        internal void Stop() { done = true; }

        // Runs the iterator (and nested ones) up to its next yield.
        internal void Advance()
        {
            wait = null;
            frame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { PlayerLoop.LogException(e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) until = Time.time + ws.seconds;
                wait = y;
                return;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame == Time.frameCount) return false;
            if (wait == null) return true;
            if (wait is WaitForSeconds) return Time.time >= until;
            if (wait is Coroutine c) return c.done;
            return PlayerLoop.IsDone(wait);
        }
    }
}
