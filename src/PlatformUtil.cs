/*
 * Each check compares Application.platform with the engine's platform values; isWin counts the
 * Windows player and the Windows editor alike.
 */
using UnityEngine;

public static class PlatformUtil
{
    public static bool isAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool isIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool isWin()
    {
        return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor;
    }
}
