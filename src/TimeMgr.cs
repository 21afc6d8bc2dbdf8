using System;

public static class TimeMgr
{
    /// <summary>
    /// Unix time now, in seconds when isSecond is true, else in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool isSecond = true)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return isSecond ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }
}
