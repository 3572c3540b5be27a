/*
 * Keeps three lookup tables that turn values of AchievementEnum into platform string ids, and
 * unlocks achievements on Steam. A caller passes an enum value to the static TriggerAchievement.
 * It checks that Steam is initialized, looks the value up in steamIds through GetAchievementId,
 * and then sets and stores the achievement through SteamUserStats. The tables are static, so every
 * caller shares them, and nothing here needs an instance of the component.
 */
using UnityEngine;
using System.Collections.Generic;
using CydeVik.Log;
using Steamworks;

/// <summary>
/// Helper to run game services and other platform-specific methods
/// </summary>
public class AchievementUtil : MonoBehaviour {

    /// <summary>
    /// Members take implicit int values from 0 in declaration order, so inserting one anywhere but
    /// at the end renumbers every member after it. Each member is a key for the id tables below,
    /// and a member with no steamIds key gets a null id from GetAchievementId.
    /// </summary>
    public enum AchievementEnum {
        // Old achievements
        STUNTMAN,
        PEST_CONTROL,
        FIRST_DEGREE_BURN,
        BAYWATCH,
        THREE_POINTER,
        IM_WALKING_IN_THE_AIR,
        GET_TO_DA_CHOPPA,
        DANCING_IN_DOUGH,
        ACE_PILOT,
        TOP_GUN,
        GETTING_WARMED_UP,
        BLACK_RESCUE_OPS,
        RED_RESCUE_OPS,
        HEAVY_LIFTING,
        UPGRADED_RESCUE_GEAR,
        ROSES_ARE_RED_FALCON_IS_BLUE,
        MAXED_OUT_BABY,
        PLAUSIBLE_DENIABILITY,
        LOOK_HOW_SHINY_IT_IS,
        HEAVY_LIFTING_IN_SAHARA,
        HOT_AIR_HOT_RESCUE,
        COMING_TO_TOWN,

        // New
        COME_AT_ME_BRO,
        /// <summary>
        /// Neither this member, the one above it, nor any member down to LUDICROUS_SPEED has a key
        /// in any of the three tables. HANDSOME_MAN and VINTAGE_RIDE have keys only in steamIds.
        /// </summary>
        GOOD_AS_NEW,
        WORKING_HARD,
        RICH_GUYVER,
        SAVE_OUR_SOULS,
        REDEEMER,
        WRECKED,
        IF_AT_FIRST_YOU_DONT_SUCCEED,
        WHOS_GOING_TO_CLEAN_UP_THIS_MESS,
        ERRAND_BOY,
        LUDICROUS_SPEED,
        HANDSOME_MAN,
        VINTAGE_RIDE
    }

    /// <summary>
    /// Holds camel-case ids for the 22 members before the // New group, one entry each. The
    /// collection initializer calls Add, so a repeated key would throw when the class is first
    /// initialized.
    /// </summary>
    private static readonly Dictionary<AchievementEnum, string> IosIds = new Dictionary<AchievementEnum, string> { 
        {AchievementEnum.STUNTMAN, "stuntman"}, 
        {AchievementEnum.PEST_CONTROL, "pestControl"},
        {AchievementEnum.FIRST_DEGREE_BURN, "firstDegreeBurn"},
        {AchievementEnum.BAYWATCH, "baywatch"},
        {AchievementEnum.THREE_POINTER, "threePointer"},
        {AchievementEnum.IM_WALKING_IN_THE_AIR, "imWalkingInTheAir"},
        {AchievementEnum.GET_TO_DA_CHOPPA, "getToDaChoppa"},
        {AchievementEnum.DANCING_IN_DOUGH, "dancingInDough"},
        {AchievementEnum.ACE_PILOT, "acePilot"},
        {AchievementEnum.TOP_GUN, "topGun"},
        {AchievementEnum.GETTING_WARMED_UP, "gettingWarmedUp"},
        {AchievementEnum.BLACK_RESCUE_OPS, "blackRescueOps"},
        {AchievementEnum.RED_RESCUE_OPS, "redRescueOps"},
        {AchievementEnum.HEAVY_LIFTING, "heavyLifting"},
        {AchievementEnum.UPGRADED_RESCUE_GEAR, "upgradedRescueGear"},
        {AchievementEnum.ROSES_ARE_RED_FALCON_IS_BLUE, "rosesAreRedFalconIsBlue"},
        {AchievementEnum.MAXED_OUT_BABY, "maxedOutBaby"},
        {AchievementEnum.PLAUSIBLE_DENIABILITY, "plausibleDeniability"},
        {AchievementEnum.LOOK_HOW_SHINY_IT_IS, "lookHowShinyItIs"},
        {AchievementEnum.HEAVY_LIFTING_IN_SAHARA, "heavyLiftingInSahara"},
        {AchievementEnum.HOT_AIR_HOT_RESCUE, "hotAirHotRescue"},
        {AchievementEnum.COMING_TO_TOWN, "comingToTown"}
    };

    /// <summary>
    /// Covers the same 22 members as IosIds, each mapped to its own name with a fixed prefix.
    /// </summary>
    private static readonly Dictionary<AchievementEnum, string> AndroidIds = new Dictionary<AchievementEnum, string> { 
        {AchievementEnum.STUNTMAN, "ANDROID_ACHIEVEMENT_ID_STUNTMAN"}, 
        {AchievementEnum.PEST_CONTROL, "ANDROID_ACHIEVEMENT_ID_PEST_CONTROL"},
        {AchievementEnum.FIRST_DEGREE_BURN, "ANDROID_ACHIEVEMENT_ID_FIRST_DEGREE_BURN"},
        {AchievementEnum.BAYWATCH, "ANDROID_ACHIEVEMENT_ID_BAYWATCH"},
        {AchievementEnum.THREE_POINTER, "ANDROID_ACHIEVEMENT_ID_THREE_POINTER"},
        {AchievementEnum.IM_WALKING_IN_THE_AIR, "ANDROID_ACHIEVEMENT_ID_IM_WALKING_IN_THE_AIR"},
        {AchievementEnum.GET_TO_DA_CHOPPA, "ANDROID_ACHIEVEMENT_ID_GET_TO_DA_CHOPPA"},
        {AchievementEnum.DANCING_IN_DOUGH, "ANDROID_ACHIEVEMENT_ID_DANCING_IN_DOUGH"},
        {AchievementEnum.ACE_PILOT, "ANDROID_ACHIEVEMENT_ID_ACE_PILOT"},
        {AchievementEnum.TOP_GUN, "ANDROID_ACHIEVEMENT_ID_TOP_GUN"},
        {AchievementEnum.GETTING_WARMED_UP, "ANDROID_ACHIEVEMENT_ID_GETTING_WARMED_UP"},
        {AchievementEnum.BLACK_RESCUE_OPS, "ANDROID_ACHIEVEMENT_ID_BLACK_RESCUE_OPS"},
        {AchievementEnum.RED_RESCUE_OPS, "ANDROID_ACHIEVEMENT_ID_RED_RESCUE_OPS"},
        {AchievementEnum.HEAVY_LIFTING, "ANDROID_ACHIEVEMENT_ID_HEAVY_LIFTING"},
        {AchievementEnum.UPGRADED_RESCUE_GEAR, "ANDROID_ACHIEVEMENT_ID_UPGRADED_RESCUE_GEAR"},
        {AchievementEnum.ROSES_ARE_RED_FALCON_IS_BLUE, "ANDROID_ACHIEVEMENT_ID_ROSES_ARE_RED_FALCON_IS_BLUE"},
        {AchievementEnum.MAXED_OUT_BABY, "ANDROID_ACHIEVEMENT_ID_MAXED_OUT_BABY"},
        {AchievementEnum.PLAUSIBLE_DENIABILITY, "ANDROID_ACHIEVEMENT_ID_PLAUSIBLE_DENIABILITY"},
        {AchievementEnum.LOOK_HOW_SHINY_IT_IS, "ANDROID_ACHIEVEMENT_ID_LOOK_HOW_SHINY_IT_IS"},
        {AchievementEnum.HEAVY_LIFTING_IN_SAHARA, "ANDROID_ACHIEVEMENT_ID_HEAVY_LIFTING_IN_SAHARA"},
        {AchievementEnum.HOT_AIR_HOT_RESCUE, "ANDROID_ACHIEVEMENT_ID_HOT_AIR_HOT_RESCUE"},
        {AchievementEnum.COMING_TO_TOWN, "ANDROID_ACHIEVEMENT_ID_COMING_TO_TOWN"}
    };

    /// <summary>
    /// This is the only table GetAchievementId reads. It holds the 22 older members plus
    /// HANDSOME_MAN and VINTAGE_RIDE, and each maps to a string equal to the member's own name, so
    /// ToString() on any of these 24 gives the same text.
    /// </summary>
    private static readonly Dictionary<AchievementEnum, string> steamIds = new Dictionary<AchievementEnum, string>
    {
        {AchievementEnum.STUNTMAN, "STUNTMAN"}, 
        {AchievementEnum.PEST_CONTROL, "PEST_CONTROL"},
        {AchievementEnum.FIRST_DEGREE_BURN, "FIRST_DEGREE_BURN"},
        {AchievementEnum.BAYWATCH, "BAYWATCH"},
        {AchievementEnum.THREE_POINTER, "THREE_POINTER"},
        {AchievementEnum.IM_WALKING_IN_THE_AIR, "IM_WALKING_IN_THE_AIR"},
        {AchievementEnum.GET_TO_DA_CHOPPA, "GET_TO_DA_CHOPPA"},
        {AchievementEnum.DANCING_IN_DOUGH, "DANCING_IN_DOUGH"},
        {AchievementEnum.ACE_PILOT, "ACE_PILOT"},
        {AchievementEnum.TOP_GUN, "TOP_GUN"},
        {AchievementEnum.GETTING_WARMED_UP, "GETTING_WARMED_UP"},
        {AchievementEnum.BLACK_RESCUE_OPS, "BLACK_RESCUE_OPS"},
        {AchievementEnum.RED_RESCUE_OPS, "RED_RESCUE_OPS"},
        {AchievementEnum.HEAVY_LIFTING, "HEAVY_LIFTING"},
        {AchievementEnum.UPGRADED_RESCUE_GEAR, "UPGRADED_RESCUE_GEAR"},
        {AchievementEnum.ROSES_ARE_RED_FALCON_IS_BLUE, "ROSES_ARE_RED_FALCON_IS_BLUE"},
        {AchievementEnum.MAXED_OUT_BABY, "MAXED_OUT_BABY"},
        {AchievementEnum.PLAUSIBLE_DENIABILITY, "PLAUSIBLE_DENIABILITY"},
        {AchievementEnum.LOOK_HOW_SHINY_IT_IS, "LOOK_HOW_SHINY_IT_IS"},
        {AchievementEnum.HEAVY_LIFTING_IN_SAHARA, "HEAVY_LIFTING_IN_SAHARA"},
        {AchievementEnum.HOT_AIR_HOT_RESCUE, "HOT_AIR_HOT_RESCUE"},
        {AchievementEnum.COMING_TO_TOWN, "COMING_TO_TOWN"},
        {AchievementEnum.HANDSOME_MAN, "HANDSOME_MAN"},
        {AchievementEnum.VINTAGE_RIDE, "VINTAGE_RIDE"}
    };

    /// <summary>
    /// Returns the Steam id for an achievement. On a miss TryGetValue sets result to null, so a
    /// member with no steamIds key, such as WRECKED, yields null.
    /// </summary>
    private static string GetAchievementId(AchievementEnum achievement) {
        string result = string.Empty;
        steamIds.TryGetValue(achievement, out result);
        return result;
    }

    /// <summary>
    /// Unlocks one achievement for the signed-in Steam user. SetAchievement marks it in the local
    /// stats cache and StoreStats then sends the cached stats to Steam; both calls run on every
    /// trigger, even for an achievement already set.
    /// </summary>
    public static void TriggerAchievement(AchievementEnum achievement) {
        // When Steam is not initialized the call is dropped without logging or queuing, so an
        // unlock earned then is not retried here.
        if (!SteamManager.Initialized) {
            return;
        }

        SteamUserStats.SetAchievement(GetAchievementId(achievement));
        SteamUserStats.StoreStats();
    }
}
