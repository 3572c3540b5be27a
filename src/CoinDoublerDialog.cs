/*
 * While the dialog is active it locks the listed buttons, including any TimerButton override, and
 * moves selection to its ActivateCoinDoubler button. On closing it unlocks them, clears their
 * hover state and has SelectChoppa highlight the play button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CoinDoublerDialog : MonoBehaviour {
    public Button[] buttonsToBeDisabled;

    private SelectChoppa selectChoppa;

    private GameObject adButton;

    void Awake() {
        selectChoppa = FindObjectOfType<SelectChoppa>();
        // Transform.Find returns null when this child path is absent, so the .gameObject access
        // throws here.
        adButton = transform.Find("Dialog/ActivateCoinDoubler").gameObject;
    }

    /// <summary>
    /// Waits one frame, then clears and sets the selection. Clearing first makes the EventSystem
    /// treat it as a new selection even if the button was already selected.
    /// </summary>
    private IEnumerator SelectButtonLater(GameObject button) {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(button);
    }

    void OnEnable() {
        if (buttonsToBeDisabled != null) {
            foreach (Button button in buttonsToBeDisabled) {
                button.interactable = false;
                if (button.GetComponent<TimerButton>() != null) {
                    button.GetComponent<TimerButton>().forceInteractableToDisabled = true;
                }
            }
        }

        StartCoroutine(SelectButtonLater(adButton));
    }

    void OnDisable() {
        if (buttonsToBeDisabled != null) {
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (Button button in buttonsToBeDisabled) {
                button.interactable = true;
                if (button.GetComponent<TimerButton>() != null) {
                    button.GetComponent<TimerButton>().forceInteractableToDisabled = false;
                }
                ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
        }

        selectChoppa.HighlightPlayButton();
    }
}
