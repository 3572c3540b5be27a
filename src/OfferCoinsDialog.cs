/*
 * Modal dialog that, while active, locks the buttons in the static buttonsToBeDisabled array and
 * focuses its Ads button, then unlocks them and invokes the static callback when hidden. Both
 * statics are shared by every instance and must be assigned before the dialog is shown to take
 * effect; the ad request is forwarded to SelectChoppa.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OfferCoinsDialog : MonoBehaviour {
    private SelectChoppa selectChoppa;
    private GameObject adButton;
    public static Button[] buttonsToBeDisabled;

    void Awake() {
        adButton = transform.Find("Dialog/Ads").gameObject;
    }

    /// <summary>
    /// Waits one frame, then clears and re-sets the selection, so the EventSystem raises a fresh
    /// select even if this button was already selected.
    /// </summary>
    IEnumerator SelectButtonLater(GameObject button) {
        yield return null;

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button);
    }

    void OnEnable() {
        if(buttonsToBeDisabled != null) {
            foreach(Button b in buttonsToBeDisabled) {
                b.interactable = false;
                if(b.GetComponent<TimerButton>() != null) {
                    b.GetComponent<TimerButton>().forceInteractableToDisabled = true;
                }
            }
        }
        StartCoroutine(SelectButtonLater(adButton));
    }

    /// <summary>
    /// Runs on CloseDialog and on any other deactivation of the dialog.
    /// </summary>
    void OnDisable() {
        if(buttonsToBeDisabled != null) {
            foreach(Button b in buttonsToBeDisabled) {
                b.interactable = true;
                if(b.GetComponent<TimerButton>() != null) {
                    b.GetComponent<TimerButton>().forceInteractableToDisabled = false;
                }
            }
        }

        if(callback != null) {
            callback();
        }
    }

    public static System.Action callback;

    void Start () {
        selectChoppa = FindObjectOfType<SelectChoppa>();
    }
	
	public void CloseDialog() {
        gameObject.SetActive(false);   
    }

    public void CoinsWithAd() {
        selectChoppa.CoinsWithAd();
    }
}
