/*
 * Holds shared static configuration. It covers the receipt and store addresses, scene tag names,
 * web and cross-promotion feed addresses, and the coin doubler and free gift IDs. It also holds
 * lists of localization keys for notifications, slogans, hints, apologies and per-vehicle info
 * text. Every member is static, so other classes read them as Constants.X without needing a
 * component instance, even though the class derives from MonoBehaviour. The collections are
 * readonly references only, so callers can still change their contents, and TUTORIAL_DIE is not
 * readonly at all.
 */
using UnityEngine;
using System.Collections.Generic;

public class Constants : MonoBehaviour
{    
    public static readonly bool SANDBOX = true;

    // RECEIPT VERIFYING
    public static readonly string VERIRY_RECEIPT_URL = "http://studio.example:8081/service/verifyReceipt/v1"; 

    // CHOPPA URLs
    public static readonly string CHOPPA_ANDROID_APP_URL = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    public static readonly string CHOPPA_IOS_APP_URL = "https://itunes.apple.com/app/idYOUR_APP_ID";

    // Games objects
    public static readonly string WALL     = "Wall";
    /// <summary>
    /// Tag comparison in Unity is an exact string match, so these values must match the tags
    /// assigned to objects in the scenes.
    /// </summary>
    public static readonly string TAG_PEOPLE = "Ukko";
    public static readonly string TAG_EXPLOSIVE = "Explosive";
    public static readonly string TAG_PLAYER = "Player";
    public static readonly string TAG_SEA = "Sea";

    // GLOBAL URLS
    public static readonly string CYDEVIK_WEB = "http://www.studio.example";
    public static readonly string CYDEVIK_TWITTER = "http://www.twitter.com/ExampleStudio";
    public static readonly string CYDEVIK_FACEBOOK = "http://www.facebook.com/examplestudio";
    public static readonly string CHOPPA_WEB = "http://www.game.example";
    public static readonly string CHOPPA_TWITTER = "http://www.twitter.com/examplegame";
    public static readonly string CHOPPA_FACEBOOK = "http://www.facebook.com/examplegame";
    
    /// <summary>
    /// CrossPromo.LoadWWW uses the Android feed only on Android and this iOS feed on every other
    /// platform, including the editor.
    /// </summary>
    public static readonly string CHOPPA_CROSSPROMO_IOS_URL = "https://www.studio.example/service/crosspromo/v4/choppa_ios_crosspromo.json";
    public static readonly string CHOPPA_CROSSPROMO_ANDROID_URL = "https://www.studio.example/service/crosspromo/v4/choppa_android_crosspromo.json";

    // Coin doubler
    public static readonly int COIN_DOUBLER_ID = 2;
    public static readonly string NOTIFICATION_COIN_DOUBLER_AVAILABLE = "notification.coindoubleravailable";
    
    // Free gift
    public static readonly int FREE_GIFT_ID = 3;
    public static readonly string FREE_GIFT_AVAILABLE = "notification.freegiftavailable";

    /// <summary>
    /// These are localization keys rather than display text. They are numbered from 1, so list
    /// index i holds key i+1; the list has 15 entries.
    /// </summary>
    public static readonly List<string> notifications = new List<string>() {
        "notification.return.1",
        "notification.return.2",
        "notification.return.3",
        "notification.return.4",
        "notification.return.5",
        "notification.return.6",
        "notification.return.7",
        "notification.return.8",
        "notification.return.9",
        "notification.return.10",
        "notification.return.11",
        "notification.return.12",
        "notification.return.13",
        "notification.return.14",
        "notification.return.15"
    };

    public static readonly List<string> slogans = new List<string>() {
        "slogan.1",
        "slogan.2",
        "slogan.3",
        "slogan.4",
        "slogan.5",
        "slogan.6",
        "slogan.7",
        "slogan.8",
        "slogan.9",
        "slogan.10",
        "slogan.11",
        "slogan.12",
        "slogan.13",
        "slogan.14",
        "slogan.15",
        "slogan.16",
        "slogan.17",
        "slogan.18",
        "slogan.19"        
    };

    /// <summary>
    /// The hint keys are a fixed array of 16, unlike the other key collections, which are Lists.
    /// </summary>
    public static readonly string[] hints = new string[] {
        "hint.1",
        "hint.2",
        "hint.3",
        "hint.4",
        "hint.5",
        "hint.6",
        "hint.7",
        "hint.8",
        "hint.9",        
        "hint.10",        
        "hint.11",        
        "hint.12",        
        "hint.13",        
        "hint.14",        
        "hint.15",        
        "hint.16"
    };

    public static readonly List<string> sorries = new List<string>() {
        "sorry.1",
        "sorry.2",
        "sorry.3",
        "sorry.4",
        "sorry.5",
        "sorry.6",
        "sorry.7",
        "sorry.8",
        "sorry.9",
        "sorry.10",
        "sorry.11"
    };

    public static string TUTORIAL_DIE = "tutorial.die";

    /// <summary>
    /// Maps a vehicle id to its info localization key. Only four vehicles have an entry, and
    /// GetChoppaInfo turns any other id into an empty string.
    /// </summary>
    public static readonly Dictionary<string, string> choppaInfo = new Dictionary<string, string>() {
        {"ufo", "choppa.ufo.info"},
        {"goldenboy", "choppa.goldenboy.info"},
        {"balloon", "choppa.balloon.info"},
        {"santasled", "choppa.santasled.info"}
    };

    public static readonly string ALTITUDE_ALERT = "altitude.alert";
    public static readonly string STALLING_ALERT = "altitude.warning";

    /// <summary>
    /// Lists a flag per vehicle id, and only "balloon" is false. An unlisted id is simply absent,
    /// so an indexer lookup throws KeyNotFoundException, while TryGetValue returns false.
    /// </summary>
    public static readonly Dictionary<string, bool> empVulnerability = new Dictionary<string, bool>() {        
        {"starter", true},
        {"basic", true},        
        {"imaginary", true},        
        {"ufo", true},
        {"cargo", true},
        {"desertcamocargo", true},
        {"military", true},
        {"redcamomilitary", true},
        {"goldenboy", true},
        {"balloon", false}        
    };

    /// <summary>
    /// Returns the info key for a vehicle id: "ufo" gives "choppa.ufo.info", and "starter" gives
    /// string.Empty. A null id makes Dictionary.TryGetValue throw ArgumentNullException.
    /// </summary>
    public static string GetChoppaInfo(string id)
    {
        string info = null;
        // On a miss, TryGetValue leaves info as null, which the following check replaces with an
        // empty string.
        choppaInfo.TryGetValue(id, out info);
        if(info == null)
        {
            info = string.Empty;
        }
        return info;
    }
}
