using UnityEngine;

/// <summary>
/// The game's log: writes a tagged line to the Unity log.
/// </summary>
public static class GLConsole
{
    public static void Log(string msg)
    {
        Debug.Log("[GLConsole] " + msg);
    }
}
