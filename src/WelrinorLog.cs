/*
 * Forwards the game's log messages and exceptions to Unity's Debug log, one static method for each
 * level.
 */
using UnityEngine;

public static class WelrinorLog
{
    public static void Info(string message, Object context = null)
    {
        Debug.Log(message, context);
    }

    public static void Warn(string message)
    {
        Debug.LogWarning(message);
    }

    public static void Error(string message, Object context = null)
    {
        Debug.LogError(message, context);
    }

    public static void Exception(System.Exception exception, Object context = null)
    {
        Debug.LogException(exception);
    }
}
