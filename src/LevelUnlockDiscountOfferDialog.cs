/*
 * Runs a modal offer dialog. Enabling it disables the caller's buttons, points the static
 * OfferCoinsDialog fields at this dialog's own buttons and its re-highlight callback, and selects
 * the ad button. Disabling it re-enables those buttons and hands selection back to
 * selectLevelDialog's play button. Watching the ad or purchasing goes through SelectChoppa with a
 * success callback, which notifies selectLevelDialog and then deactivates this object, so
 * OnDisable runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUnlockDiscountOfferDialog : MonoBehaviour {

    private SelectChoppa selectChoppa;
    private GameObject adButton;
    public SelectLevelDialog selectLevelDialog;
    public Button[] buttonsToBeDisabled;
    public Button[] dialogOwnButtons;

    private void Awake() {
        adButton = transform.Find("Dialog/Ads").gameObject;
    }

    void Start() {
        // Found in Start, so the ad and purchase handlers rely on Start having run.
        selectChoppa = GameObject.FindObjectOfType<SelectChoppa>();
    }

    /// <summary>
    /// Waits one frame, then clears the current selection before setting the new one.
    /// </summary>
    private System.Collections.IEnumerator SelectButtonLater(GameObject button)
    {
        yield return null;
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button);
    }

    public void HighlightOfferCoins() {
        OnGainUIFoxus();
        HighlightAdButton();
    }

    public void HighlightAdButton() {
        StartCoroutine(SelectButtonLater(adButton));
    }

    /// <summary>
    /// Re-registers this dialog's buttons and callback on the shared static fields, overwriting
    /// whatever was registered there before.
    /// </summary>
    public void OnGainUIFoxus() {
        OfferCoinsDialog.buttonsToBeDisabled = dialogOwnButtons;
        OfferCoinsDialog.callback = HighlightOfferCoins;
    }
    
    void OnEnable () {
       foreach (var button in buttonsToBeDisabled) {
            button.interactable = false;
        }
        OnGainUIFoxus();
        HighlightAdButton();
    }

    void OnDisable() {
        foreach (var button in buttonsToBeDisabled) {
            button.interactable = true;
        }
        selectLevelDialog.HighlightPlayButton();
    }

    public void WatchDiscountVideo() {
        selectChoppa.DesertWithAd(DiscountSuccessful);
    }

    public void Purchase() {
        selectChoppa.PurchaseDesert(PurchaseSuccessful);
    }

    public void DiscountSuccessful() {
        selectLevelDialog.DiscountSuccessful();
        CloseDialog();
    }

    public void PurchaseSuccessful() {
        selectLevelDialog.PurchaseSuccessful();
        CloseDialog();
    }

    /// <summary>
    /// Deactivating the object is what restores the caller's buttons and focus through OnDisable.
    /// </summary>
    public void CloseDialog() {
        gameObject.SetActive(false);
    }
}
