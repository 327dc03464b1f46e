// Stands in for UnityEngine.MonoBehaviour: coroutines (by IEnumerator or by name) and Invoke timers.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal readonly List<Engine.Timer> timers = new List<Engine.Timer>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return Begin(Engine.Send(this, methodName) as IEnumerator, methodName); }

        Coroutine Begin(IEnumerator e, string name)
        {
            if (e == null) return null;
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, name = name };
            c.stack.Push(e);
            routines.Add(c);
            Engine.Advance(c);
            return c;
        }

        /// <summary>
        /// StopCoroutine takes only a method name in this stub, so a coroutine started from an
        /// IEnumerator, whose name is null, has no name to match; Unity also accepts the
        /// IEnumerator or the Coroutine.
        /// </summary>
        public void StopCoroutine(string methodName) { Stop(c => c.name == methodName); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(System.Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines) if (match(c)) c.done = true;
            routines.RemoveAll(match);
        }

        public void Invoke(string methodName, float time) { timers.Add(new Engine.Timer { name = methodName, at = Time.timeD + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { timers.Add(new Engine.Timer { name = methodName, at = Time.timeD + time, rate = repeatRate }); }
        public void CancelInvoke() { timers.Clear(); }
        public void CancelInvoke(string methodName) { timers.RemoveAll(t => t.name == methodName); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    // a nested routine that yields null each frame until the predicate holds
    public sealed class WaitUntil : IEnumerator
    {
        readonly System.Func<bool> predicate;
        public WaitUntil(System.Func<bool> predicate) { this.predicate = predicate; }
        public object Current { get { return null; } }
        public bool MoveNext() { return !predicate(); }
        public void Reset() { }
    }
}
