/*
 * Holds the event name strings passed to Unity Analytics custom events, covering menu, purchase,
 * ad, run and tutorial actions. CoinDoubler sends USE_COIN_DOUBLER and WATCH_AD when a coin
 * doubler ad finishes.
 */
using UnityEngine;

class AnalyticsEvents
{
  public const string MENU = "menu";
  public const string SELECT_CHOPPA_SCREEN = "selectChoppaScreen";
  public const string BUY_CHOPPA_COINS = "buyChoppaCoins";
  public const string BUY_DESERT_LEVEL_COINS = "buyDesertLevelCoins";
  public const string BUY_CHOPPA_IAP = "buyChoppaIap";
  public const string BUY_UPGRADE = "buyUpgrade";
  public const string WATCH_COIN_AD = "watchCoinAd";
  public const string WATCH_DISCOUNT_AD = "watchDiscountAd";
  public const string START = "start";
  /// <summary>
  /// This entry and several later ones are static fields rather than const, so callers read them at
  /// run time. Changing any value produces a new event name in analytics data.
  /// </summary>
  public static string START_OVER = "startOver";
  public const string START_SURVIVAL = "startSurvival";
  public const string FINISH = "finish";
  public const string CONTINUE_ADS = "continueAds";
  public const string CONTINUE_COINS = "continueCoins";
  public const string DIE = "die";
  public const string COMPLETE_MISSION = "completeMission";
  public static string SHARE_VIDEO = "shareVideo";
  public static string IAP_PRODUCTID_MISMATCH = "iapProductIdMismatch";
  public static string START_TUTORIAL = "startTutorial";
  public static string SKIP_TUTORIAL = "skipTutorial";
  public static string USE_COIN_DOUBLER = "useCoinDoubler";
  public static string FINISH_TUTORIAL = "finishTutorial";
  public static string WATCH_AD = "watchAd";
}
