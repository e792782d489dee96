using UnityEngine;

/// <summary>
/// What the panels ask of the phone, through the engine.
/// </summary>
public static class NativeBridgeHelper
{
    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public static void requesetAudioPermission()
    {
        Application.RequestUserAuthorization(UserAuthorization.Microphone);
    }
}
