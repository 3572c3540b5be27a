/// <summary>
/// Holds the string identifiers of the game's achievements and its high-score leaderboard as named
/// constants, one field per achievement or leaderboard. Code that reports progress refers to these
/// names instead of repeating the strings. Because the fields are const, their values are copied
/// into calling code when it is compiled, so changing one means recompiling the code that uses it.
/// The class is static and has no behaviour of its own.
/// </summary>
public static class GooglePlayGamesConstants
{
    public const string achievement_first_degree_burn = "YOUR_ACHIEVEMENT_ID_FIRST_DEGREE_BURN";
    public const string achievement_get_to_da_choppa = "YOUR_ACHIEVEMENT_ID_GET_TO_DA_CHOPPA";
    public const string achievement_im_walking_in_the_air = "YOUR_ACHIEVEMENT_ID_IM_WALKING_IN_THE_AIR";
    public const string achievement_baywatch = "YOUR_ACHIEVEMENT_ID_BAYWATCH";
    public const string achievement_red_rescue_ops = "YOUR_ACHIEVEMENT_ID_RED_RESCUE_OPS";
    public const string achievement_getting_warmed_up = "YOUR_ACHIEVEMENT_ID_GETTING_WARMED_UP";
    public const string achievement_dancing_in_dough = "YOUR_ACHIEVEMENT_ID_DANCING_IN_DOUGH";
    public const string achievement_look_how_shiny_it_is = "YOUR_ACHIEVEMENT_ID_LOOK_HOW_SHINY_IT_IS";
    public const string achievement_plausible_deniability = "YOUR_ACHIEVEMENT_ID_PLAUSIBLE_DENIABILITY";
    public const string achievement_pest_control = "YOUR_ACHIEVEMENT_ID_PEST_CONTROL";
    public const string achievement_ace_pilot = "YOUR_ACHIEVEMENT_ID_ACE_PILOT";
    public const string achievement_black_rescue_ops = "YOUR_ACHIEVEMENT_ID_BLACK_RESCUE_OPS";
    public const string achievement_upgraded_rescue_gear = "YOUR_ACHIEVEMENT_ID_UPGRADED_RESCUE_GEAR";
    public const string achievement_stuntman = "YOUR_ACHIEVEMENT_ID_STUNTMAN";
    public const string achievement_heavy_lifting = "YOUR_ACHIEVEMENT_ID_HEAVY_LIFTING";
    public const string achievement_threepointer = "YOUR_ACHIEVEMENT_ID_THREEPOINTER";
    public const string achievement_roses_are_red_falcon_is_blue = "YOUR_ACHIEVEMENT_ID_ROSES_ARE_RED_FALCON_IS_BLUE";
    public const string achievement_maxed_out_baby = "YOUR_ACHIEVEMENT_ID_MAXED_OUT_BABY";
    public const string achievement_top_gun = "YOUR_ACHIEVEMENT_ID_TOP_GUN";

    public const string leaderboard_highscore = "YOUR_LEADERBOARD_ID_HIGHSCORE";
}
