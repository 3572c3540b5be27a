/*
 * Enables or disables the coin doubler button together with its sparkle particles. Start saves the
 * sparkle's original emission rate so that enabling can restore it after disabling set it to 0.
 * The interactable checks make repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinDoublerDialogButton : MonoBehaviour {
  private SelectChoppa selectChoppa;
  private Button button;
  private ParticleSystem uiSparkle;
  private float emissionRate;

	// Use this for initialization
	void Start () {
    selectChoppa = FindObjectOfType<SelectChoppa>();
    button = GetComponent<Button>();
    uiSparkle = transform.FindChild("UISparkle").GetComponent<ParticleSystem>();
    emissionRate = uiSparkle.emissionRate;
	}

  public void DisableCoinDoublerButton() {
    if (button != null && button.interactable) {
      button.interactable = false;
      uiSparkle.emissionRate = 0;
    }
  }

  public void EnableCoinDoublerButton() {
    if (button != null && !button.interactable) {
      button.interactable = true;
      uiSparkle.emissionRate = emissionRate;
    }
  }
}
