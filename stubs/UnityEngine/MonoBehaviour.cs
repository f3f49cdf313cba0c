// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// MonoBehaviour, coroutines and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (!go.inScene || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            return EngineHost.Run(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) EngineHost.Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in EngineHost.routines.ToArray())
                if (co.owner == this && !co.done && ReferenceEquals(co.routine, routine)) EngineHost.Stop(co);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in EngineHost.routines.ToArray())
                if (co.owner == this) EngineHost.Stop(co);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;
        internal Coroutine child;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>
    /// This has no members, unlike Unity's AsyncOperation, which has isDone, progress and
    /// allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }
}
