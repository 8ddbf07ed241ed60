/*
 * Static UTC clock helpers: a countdown started by StartCountDown and read through TimeLeft, plus
 * Unix epoch milliseconds used for ad timing.
 */
using System;
using UnityEngine;

public static class GlobalCountDown
{
    public static DateTime TimeStarted;
    public static TimeSpan TotalTime;

    public static TimeSpan TimeLeft
    {
        get
        {
            // Clamped at zero, so an expired countdown reads as zero and never as negative.
            var remainingTime = TotalTime - (DateTime.UtcNow - TimeStarted);
            return remainingTime.TotalSeconds <= 0 ? TimeSpan.Zero : remainingTime;
        }
    }
    
    public static void StartCountDown(TimeSpan totalTime)
    {
        TimeStarted = DateTime.UtcNow;
        TotalTime = totalTime;
    }
    
    
    private static DateTime Jan1st1970 = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public static long currentTimeMillis ()
    {
        return (long) (DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
    }
}
