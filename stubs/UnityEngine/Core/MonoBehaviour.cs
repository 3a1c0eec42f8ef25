// Stand-in for the Unity engine (UnityEngine.MonoBehaviour and the coroutine types Coroutine, YieldInstruction,
// WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, WaitUntil,
// WaitWhile, AsyncOperation): scripts with coroutines run by the frame loop (see EngineLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            if (routine.m_Owner == this) Coroutines.Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (c.m_Root == routine) Coroutines.Stop(c);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) Coroutines.Stop(c);
        }

    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal List<Coroutine> m_Waiters;

        // What the coroutine waits for.
        internal WaitKind m_Kind;
        internal int m_ReadyFrame;
        internal double m_ResumeTime;
        internal long m_ReadyFixedStep;
        internal AsyncOperation m_Operation;

        internal Coroutine() { }
    }

    internal enum WaitKind
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        FixedUpdate,
        Coroutine,
        Operation
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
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
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntilTime = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime - 1e-5f;
                if (!wait) m_WaitUntilTime = -1f;
                return wait;
            }
        }

        public override void Reset() { m_WaitUntilTime = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;
        private bool m_AllowSceneActivation = true;
        private Action<AsyncOperation> m_Completed;

        public bool isDone => m_IsDone;
        public float progress => m_Progress;
        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get => m_AllowSceneActivation;
            set => m_AllowSceneActivation = value;
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) value(this);
                else m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers == null) return;
            try { handlers(this); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    // Runs coroutines: stepping, waits, and the passes the frame loop makes over them.
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            s_All.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner.m_Coroutines.Remove(co);
        }

        private static void Finish(Coroutine co)
        {
            Stop(co);
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            if (waiters == null) return;
            foreach (Coroutine w in waiters)
            {
                if (!w.m_Done && w.m_Kind == WaitKind.Coroutine) Step(w);
            }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        internal static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                switch (y)
                {
                    case WaitForSeconds wfs:
                        co.m_Kind = WaitKind.Seconds;
                        co.m_ResumeTime = Time.s_Time + wfs.m_Seconds;
                        co.m_ReadyFrame = Time.s_FrameCount + 1;
                        break;
                    case WaitForEndOfFrame _:
                        co.m_Kind = WaitKind.EndOfFrame;
                        co.m_ReadyFrame = EngineLoop.s_InEndOfFrame ? Time.s_FrameCount + 1 : Time.s_FrameCount;
                        break;
                    case WaitForFixedUpdate _:
                        co.m_Kind = WaitKind.FixedUpdate;
                        co.m_ReadyFixedStep = EngineLoop.s_FixedStepCount + 1;
                        break;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        co.m_Kind = WaitKind.Coroutine;
                        (other.m_Waiters ??= new List<Coroutine>()).Add(co);
                        break;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.m_Kind = WaitKind.Operation;
                        co.m_Operation = op;
                        break;
                    default:
                        co.m_Kind = WaitKind.NextFrame;
                        co.m_ReadyFrame = Time.s_FrameCount + 1;
                        break;
                }
                return;
            }
        }

        private static bool Runnable(Coroutine co) => !co.m_Done && !co.m_Owner.m_Destroyed;

        // Resumes the coroutines whose wait of one of the given kinds is over.
        internal static void Pass(bool endOfFrame, bool fixedStep)
        {
            if (s_All.Count == 0) return;
            Coroutine[] snapshot = s_All.ToArray();
            foreach (Coroutine co in snapshot)
            {
                if (!Runnable(co)) continue;
                bool ready;
                if (fixedStep)
                {
                    ready = co.m_Kind == WaitKind.FixedUpdate && EngineLoop.s_FixedStepCount >= co.m_ReadyFixedStep;
                }
                else if (endOfFrame)
                {
                    ready = co.m_Kind == WaitKind.EndOfFrame && Time.s_FrameCount >= co.m_ReadyFrame;
                }
                else
                {
                    switch (co.m_Kind)
                    {
                        case WaitKind.NextFrame:
                            ready = Time.s_FrameCount >= co.m_ReadyFrame;
                            break;
                        case WaitKind.Seconds:
                            ready = Time.s_FrameCount >= co.m_ReadyFrame && Time.s_Time >= co.m_ResumeTime - 1e-6;
                            break;
                        case WaitKind.Operation:
                            ready = co.m_Operation.isDone;
                            break;
                        default:
                            ready = false;
                            break;
                    }
                }
                if (ready) Step(co);
            }
            s_All.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
        }

        internal static void Clear() => s_All.Clear();
    }
}
