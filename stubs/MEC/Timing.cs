// Stand-in for the More Effective Coroutines library (MovementEffects): Timing runs IEnumerator<float>
// coroutines each frame in scaled time, tied to no object. The host steps them through HostUpdate.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    /// <summary>
    /// Refers to one running coroutine; a class, so it can be compared with null.
    /// </summary>
    public class CoroutineHandle
    {
        internal IEnumerator<float> routine;
        internal float resumeAt;
        internal bool running = true;
    }

    public static class Timing
    {
        // Float sums of frame lengths fall a hair short of the exact wait.
        private const float Epsilon = 1e-4f;

        private static readonly List<CoroutineHandle> _coroutines = new List<CoroutineHandle>();

        /// <summary>
        /// Runs the coroutine's first step now; it goes on each frame once the time it yields
        /// (see WaitForSeconds) is reached; a value already reached (0) resumes at the next update.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            CoroutineHandle handle = new CoroutineHandle { routine = coroutine };
            _coroutines.Add(handle);
            Step(handle);
            return handle;
        }

        /// <summary>
        /// The time to resume at: now (scaled time) plus seconds, to be yielded.
        /// </summary>
        public static float WaitForSeconds(float waitTime)
        {
            return Time.time + waitTime;
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            if (handle == null || !handle.running) return 0;
            handle.running = false;
            _coroutines.Remove(handle);
            return 1;
        }

        internal static void HostUpdate()
        {
            // A snapshot: coroutines started during this update take their next step next frame.
            foreach (CoroutineHandle handle in _coroutines.ToArray())
            {
                if (handle.running && Time.time >= handle.resumeAt - Epsilon) Step(handle);
            }
        }

        internal static void HostReset()
        {
            foreach (CoroutineHandle handle in _coroutines) handle.running = false;
            _coroutines.Clear();
        }

        private static void Step(CoroutineHandle handle)
        {
            bool more = false;
            try
            {
                more = handle.routine.MoveNext();
            }
            finally
            {
                // A coroutine's exception reaches the host, as the scripts' own do; it ends.
                if (!more) KillCoroutines(handle);
            }
            if (handle.running) handle.resumeAt = handle.routine.Current;
        }
    }
}
