/*
 * Plays a click sound as soon as a UI button is pressed, rather than on release. On Android and
 * iOS it also turns off the button's directional navigation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CydeVik.Log;

public class ButtonClick : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
  public AudioClip clickSound;
  private AudioSource audioSource;

  // Use this for initialization
  void Start()
  {
    audioSource = this.gameObject.AddComponent<AudioSource>();
    UnityEngine.Audio.AudioMixer mixer = Resources.Load("Main") as UnityEngine.Audio.AudioMixer;
    // Routes the added source through the first group matching Default in the Main mixer asset, so
    // that mixer's settings apply to clicks.
    audioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("Default")[0];
    if (Application.platform == RuntimePlatform.Android ||
        Application.platform == RuntimePlatform.IPhonePlayer)
    {
      UnityEngine.UI.Navigation nav = new UnityEngine.UI.Navigation();
      nav.mode = UnityEngine.UI.Navigation.Mode.None;
      this.GetComponent<UnityEngine.UI.Button>().navigation = nav;
    }
  }

  public void OnPointerClick(PointerEventData eventData)
  {

  }

  public void OnPointerDown(PointerEventData eventData)
  {
    audioSource.PlayOneShot(clickSound);
  }
}
