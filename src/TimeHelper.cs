// The game's time helpers: delayed actions on the frame loop, and Unix-second timestamps to and from DateTime.
using System;
using System.Collections;
using UnityEngine;

public static class TimeHelper
{
    /// <summary>Runs the delayed actions' coroutines; lives across scene loads.</summary>
    private class DelayActionRunner : MonoBehaviour
    {
    }

    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static DelayActionRunner runner;

    /// <summary>Runs action once, delay seconds (game time) from now, on the game thread.</summary>
    public static void StartDelayAction(Action action, float delay)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("TimeHelper");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DelayActionRunner>();
        }
        runner.StartCoroutine(DelayAction(action, delay));
    }

    private static IEnumerator DelayAction(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }

    /// <summary>A Unix timestamp in seconds (as the server sends it) as local time.</summary>
    public static DateTime TimeStampToDateTime(string timeStamp)
    {
        double seconds = double.Parse(timeStamp, System.Globalization.CultureInfo.InvariantCulture);
        return Epoch.AddSeconds(seconds).ToLocalTime();
    }

    /// <summary>A time as a Unix timestamp in whole seconds, e.g. "1483200000".</summary>
    public static string DateTimeToTimeStamp(DateTime time)
    {
        long seconds = (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
        return seconds.ToString();
    }
}
