/*
 * Static checks on Application.platform. The desktop and Steam checks accept only the Windows and
 * macOS players and editors; the controller check also accepts tvOS; every other platform, Linux
 * and mobile included, gets false.
 */
using UnityEngine;

public class PlatformUtil {
public static bool IsDesktopPlatform() {
    switch(Application.platform) {
    case RuntimePlatform.WindowsEditor:
    case RuntimePlatform.WindowsPlayer:
    case RuntimePlatform.OSXEditor:
    case RuntimePlatform.OSXPlayer:
        return true;
    default:
        return false;
    }
}

/// <summary>
/// Same list as IsDesktopPlatform plus tvOS.
/// </summary>
public static bool IsControllerSupportedPlatform() {
    switch(Application.platform) {
    case RuntimePlatform.WindowsEditor:
    case RuntimePlatform.WindowsPlayer:
    case RuntimePlatform.OSXEditor:
    case RuntimePlatform.OSXPlayer:
    case RuntimePlatform.tvOS:
        return true;
    default:
        return false;
    }
}

public static bool IsSteamSupportedPlatform() {
    switch(Application.platform) {
    case RuntimePlatform.WindowsEditor:
    case RuntimePlatform.WindowsPlayer:
    case RuntimePlatform.OSXEditor:
    case RuntimePlatform.OSXPlayer:
        return true;
    default:
        return false;
    }
}
}
