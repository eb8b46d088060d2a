using System.Diagnostics;

/// <summary>
/// Logs the time since the previous Log call.
/// </summary>
public static class XAccumulatedTimeManager
{
    private static Stopwatch stopwatch = Stopwatch.StartNew();

    public static void Log()
    {
        UnityEngine.Debug.Log("XAccumulatedTimeManager : " + stopwatch.ElapsedMilliseconds + " ms");
        stopwatch.Restart();
    }
}
