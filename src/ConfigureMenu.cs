/*
 * Runs the settings menu: sound and music toggles, credits, restoring purchases and returning to
 * the main menu. Start initializes localization, labels the toggle buttons from the saved mute
 * flags and gives the sound button focus on controller platforms. Each toggle flips its flag in
 * GlobalPlayerState, saves it, sets the matching volume in the Main mixer and relabels its button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ConfigureMenu : MonoBehaviour
{

  public GameObject soundButton;
  public GameObject musicButton;
  public GameObject creditsButton;
  public GameObject backButton;
  public string soundOnLocalizedKey;
  public string soundOffLocalizedKey;
  public string musicOnLocalizedKey;
  public string musicOffLocalizedKey;
  // Use this for initialization
  void Start()
  {
    // Runs before the label updates below, which read localized strings through LanguageManager.
    LanguageInitializer.Init();
    ToggleButtonGraphics();
    ToggleMusicButtonGraphics();

    if (PlatformUtil.IsControllerSupportedPlatform())
    {
      EventSystem.current.SetSelectedGameObject(soundButton);
    } else
    {
      // With no selected object, no button starts highlighted.
      EventSystem.current.SetSelectedGameObject(null);
    }
  }

  void ToggleButtonGraphics()
  {
    var soundButtonText = soundButton.GetComponentInChildren<Text>();
    if (!GlobalPlayerState.Instance.IsSoundMuted)
    {
      soundButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(soundOnLocalizedKey);
    } else
    {
      soundButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(soundOffLocalizedKey);
    }
  }

  void ToggleMusicButtonGraphics()
  {
    var musicButtonText = musicButton.GetComponentInChildren<Text>();
    if (!GlobalPlayerState.Instance.IsMusicMuted)
    {
      musicButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(musicOnLocalizedKey);
    } else
    {
      musicButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(musicOffLocalizedKey);
    }
  }

  public void ShowMainMenu()
  {
    Application.LoadLevel("menutest_pc");
  }

  public void RestorePurchases()
  {
    IAPUtil.i.RestorePurchases();
  }

  public void ToggleMute()
  {
    GlobalPlayerState.Instance.IsSoundMuted = !GlobalPlayerState.Instance.IsSoundMuted;
    GlobalPlayerState.Save();
    UnityEngine.Audio.AudioMixer mixer = Resources.Load("Main") as UnityEngine.Audio.AudioMixer;
    if (GlobalPlayerState.Instance.IsSoundMuted)
    {
      // -80 dB is the lowest Audio Mixer volume and silences the group behind the SoundVolume
      // exposed parameter; 0 dB restores unity gain.
      mixer.SetFloat("SoundVolume", -80);
    } else
    {
      mixer.SetFloat("SoundVolume", 0);
    }
    // Toggle sound button text
    ToggleButtonGraphics();
  }

  public void ToggleMusic()
  {
    GlobalPlayerState.Instance.IsMusicMuted = !GlobalPlayerState.Instance.IsMusicMuted;
    GlobalPlayerState.Save();
    UnityEngine.Audio.AudioMixer mixer = Resources.Load("Main") as UnityEngine.Audio.AudioMixer;
    if (GlobalPlayerState.Instance.IsMusicMuted)
    {
      // Same -80 dB and 0 dB levels as for sound, applied through the MusicVolume parameter.
      mixer.SetFloat("MusicVolume", -80);
    } else
    {
      mixer.SetFloat("MusicVolume", 0);
    }
    // Toggle music button text
    ToggleMusicButtonGraphics();
  }

  public void ShowCredits()
  {
    Application.LoadLevel("creditsmenu_pc");
  }
  // Update is called once per frame
  void Update()
  {
    // The Cancel input, such as Escape or a controller back button, returns to the main menu
    // scene.
    if (Input.GetButtonDown("Cancel"))
    {
      ShowMainMenu();
    }
  }
}
