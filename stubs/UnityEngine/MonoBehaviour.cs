// Stand-in for Unity's UnityEngine.MonoBehaviour: script state, coroutines and Invoke, run by Host.Frame.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        internal List<Coroutine> coroutines;
        internal List<InvokeEntry> invokes;

        /// <summary>Runs the routine up to its first yield now; refused while the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy || dying || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            if (coroutines == null) coroutines = new List<Coroutine>();
            coroutines.Add(co);
            Runtime.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            if (coroutines == null) return;
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }

        /// <summary>Calls the method named methodName after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            AddInvoke(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            AddInvoke(methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            invokes?.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes?.RemoveAll(e => e.name == methodName);
        }

        private void AddInvoke(string methodName, float time, float rate)
        {
            MethodInfo method = Runtime.FindMethod(GetType(), methodName, false);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            if (invokes == null) invokes = new List<InvokeEntry>();
            invokes.Add(new InvokeEntry { name = methodName, method = method, due = Time.now + time, rate = rate });
        }
    }

    internal sealed class InvokeEntry
    {
        public string name;
        public MethodInfo method;
        public double due;
        public float rate;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitingFor;
        internal double resumeAt;
        internal int lastFrame = -1;

        internal Coroutine() { }
    }

    /// <summary>Resumes a coroutine after seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes a coroutine after seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime
    {
        /// <summary>
        /// Unlike Unity, where WaitForSecondsRealtime derives from CustomYieldInstruction and can
        /// be iterated as an IEnumerator, this class has no base type, and only the type check in
        /// Runtime.Step makes a coroutine wait on it.
        /// </summary>
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
}
