/*
 * Disables the listed buttons while the dialog is open. On close it restores them, sends each a
 * pointer-exit to drop hover state, then has MainMenu highlight a chosen button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExitDialog : MonoBehaviour {
    public GameObject okButton;
    public Button[] buttonsToBeDisabled;
    public Button buttonToBeSelectedAfterClosing;

    private MainMenu mainMenu;

    private void Start() {
        mainMenu = FindObjectOfType<MainMenu>();
    }

    void OnEnable() {
        foreach (Button button in buttonsToBeDisabled) {
            button.interactable = false;
        }

        // On controller platforms the OK button gets focus; otherwise the selection is cleared so
        // no button is shown focused.
        if (PlatformUtil.IsControllerSupportedPlatform()) {
            EventSystem.current.SetSelectedGameObject(okButton);
        } else {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    void OnDisable() {
        PointerEventData data = new PointerEventData(EventSystem.current);
        foreach (Button button in buttonsToBeDisabled) {
            button.interactable = true;
            ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerExitHandler);
        }

        mainMenu.HighLightButton(buttonToBeSelectedAfterClosing.gameObject);
    }
}
