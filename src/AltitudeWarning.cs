/*
 * Shows a blinking warning text with an alarm sound for two alerts, altitude and stalling, and
 * clears them on request. Start hides the child Text and caches the AudioSource components. Each
 * alert call sets the localized message and color, restarts the blink clock and switches sounds,
 * and Update blinks the text while an alert is set.
 */
using UnityEngine;

public class AltitudeWarning : MonoBehaviour
{
  private UnityEngine.UI.Text text;
  private AltitudeWarningState state;
  private float stateTime;
  public float blinkRatio;
  public enum AltitudeWarningState
  {
    ALTITUDE,
    STALLING,
    NONE,
  }
  private AudioSource[] audioSources;
  public Color warningColor;
  public Color stallingColor;
  // Use this for initialization
  void Start()
  {
    text = GetComponentInChildren<UnityEngine.UI.Text>();
    text.gameObject.SetActive(false);
    state = AltitudeWarningState.NONE;
    audioSources = GetComponents<AudioSource>();
  }

  // Update is called once per frame
  void Update()
  {
    stateTime += Time.deltaTime;
    if (state != AltitudeWarningState.NONE)
    {
      // The text hides while the sine is positive, so one cycle lasts 2π / blinkRatio seconds.
      // With blinkRatio π the text shows at 0, hides for the first second, then shows for one.
      if (Mathf.Sin(stateTime * blinkRatio) > 0)
      {
        text.enabled = false;
      } else
      {
        text.enabled = true;
      }
    }
  }

  public void StallingAlert()
  {
    // Repeat calls in the same state are ignored, so the blink and sound are not restarted. Index
    // 1 holds the stalling sound and index 0 the altitude sound.
    if (state != AltitudeWarningState.STALLING)
    {
      text.text = SmartLocalization.LanguageManager.Instance.GetTextValue(Constants.STALLING_ALERT);
      state = AltitudeWarningState.STALLING;
      text.color = stallingColor;
      text.gameObject.SetActive(true);
      stateTime = 0;
      audioSources[0].Stop();
      audioSources[1].Play();
    }
  }

  public void AltitudeAlert()
  {
    if (state != AltitudeWarningState.ALTITUDE)
    {
      text.text = SmartLocalization.LanguageManager.Instance.GetTextValue(Constants.ALTITUDE_ALERT);
      state = AltitudeWarningState.ALTITUDE;
      text.color = warningColor;
      text.gameObject.SetActive(true);
      stateTime = 0;
      audioSources[1].Stop();
      audioSources[0].Play();
    }
  }

  public void DisableAlert()
  {
    if (state != AltitudeWarningState.NONE)
    {
      state = AltitudeWarningState.NONE;
      text.gameObject.SetActive(false);
      stateTime = 0;
      foreach(AudioSource audio in audioSources)
      {
        audio.Stop();
      }
    }
  }
}
