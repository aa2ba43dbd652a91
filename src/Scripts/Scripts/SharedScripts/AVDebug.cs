/*
 * Thin wrappers over Unity's Debug: network actions go to LogError when isError is set, else to
 * Log.
 */
using UnityEngine;

public static class AVDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogNetworkAction(string message, bool isError = false)
    {
        if (isError)
        {
            Debug.LogError(message);
        }
        else
        {
            Debug.Log(message);
        }
    }
}
