/*
 * Handles the coin doubler dialog and the reward after its ad. DoActivate acts only when the ad
 * finished. It then restarts the doubler and cooldown timers and schedules a push notification for
 * when the cooldown ends. It also records analytics and a rating event, highlights the play button
 * and toggles the dialog.
 */
using UnityEngine;
using CydeVik.Log;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class CoinDoubler : MonoBehaviour
{
  public GameObject dialog;
  private SelectChoppa selectChoppa;

  // Use this for initialization
  public void Start()
  {
    selectChoppa = FindObjectOfType<SelectChoppa>();
  }

  public void OpenDialog()
  {
    // Toggles rather than opens, so the call at the end of DoActivate closes an open dialog.
    dialog.SetActive(!dialog.activeSelf);
  }

  public void ActivateCoinDoubler()
  {
  }

public void DoActivate(bool adFinished)
  {
    if (adFinished)
    {
      Timers.ResetTimer(Timer.COIN_DOUBLER_AD_COOLDOWN);
      Timers.ResetTimer(Timer.COIN_DOUBLER_AD);
      var notificationDate = System.DateTime.Now.AddTicks(Timers.GetRemaining(Timer.COIN_DOUBLER_AD_COOLDOWN));
      DebugLog.Log("Scheduling notification to {}", notificationDate.ToString());
      PushNotificationUtil.SendNotification(SmartLocalization.LanguageManager.Instance.GetTextValue(Constants.NOTIFICATION_COIN_DOUBLER_AVAILABLE), notificationDate, false, Constants.COIN_DOUBLER_ID);
      AppiraterUtil.SignificantAppiraterEvent();
      Analytics.CustomEvent(AnalyticsEvents.USE_COIN_DOUBLER, new Dictionary<string, object>());
      Analytics.CustomEvent(AnalyticsEvents.WATCH_AD, new Dictionary<string, object>());
      selectChoppa.HighlightPlayButton();
      OpenDialog();
    }
  }
}
