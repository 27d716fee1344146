// Stand-in for Unity's MonoBehaviour: coroutines and Invoke by name. The lifecycle messages
// (Awake, OnEnable, Start, Update, ...) are called by EngineHost through reflection.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's MonoBehaviour also has InvokeRepeating and IsInvoking, which this stub lacks.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = EngineHost.CallReturning(this, methodName, null) as IEnumerator;
            return routine == null ? null : EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvokes(this, methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeTime;
        internal int stepFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
    }
}
