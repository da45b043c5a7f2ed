/*
 * Provides a coroutine that waits the given seconds of real time, unaffected by timeScale,
 * checking once per frame.
 */
using System.Collections;

public static class CoroutineUtil
{
    public static IEnumerator _WaitForRealSeconds(float time)
    {
        float start = UnityEngine.Time.realtimeSinceStartup;
        while (UnityEngine.Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
