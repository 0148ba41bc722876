using UnityEngine;

/// <summary>
/// The client's log.
/// </summary>
public static class DebugLog
{
    /// <summary>
    /// Only forwards to Unity's Debug; warnings and errors take strings only.
    /// </summary>
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
