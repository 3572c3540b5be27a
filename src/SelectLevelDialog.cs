/*
 * Controls the level-select dialog on the choppa screen. While active it makes the listed screen
 * buttons non-interactable, registers its own buttons with OfferCoinsDialog and focuses the
 * oil-rig play button on controller platforms. Disabling it reverses this and returns focus to
 * SelectChoppa. The fly buttons pass fixed scene names to SelectChoppa.Fly. The desert unlock goes
 * through PurchaseDesert, whose success callback swaps the locked and unlocked desert panels.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectLevelDialog : MonoBehaviour {

    private SelectChoppa selectChoppa;
    private AudioSource purchaseSound;

    public GameObject videoOfferDialog;
    public GameObject desertLockedDialog;
    public GameObject desertUnlockedDialog;
    public Button[] buttonsToBeDisabled;

    private GameObject playButton;

    public Button[] dialogOwnButtons;

    void Awake()
    {
        // This path must match the dialog's child hierarchy, because Find returns null on a
        // mismatch and .gameObject then throws.
        playButton = transform.Find("Dialogs/OilRigDialog/PlayButton").gameObject;
    }

	// Use this for initialization
	void Start () {
        selectChoppa = FindObjectOfType<SelectChoppa>();
        purchaseSound = GetComponent<AudioSource>();

        // Owned desert shows the unlocked panel from the start. Otherwise the panels keep their
        // scene defaults.
        if (GlobalPlayerState.Instance.GetUnlockedLevels().Contains(LevelConfig.Level.DESERT)) {
            desertUnlockedDialog.SetActive(true);
            desertLockedDialog.SetActive(false);
        }
    }

    private IEnumerator SelectButtonLater(GameObject button)
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(button);
    }

    public void OnGainUIFoxus()
    {
        OfferCoinsDialog.buttonsToBeDisabled = dialogOwnButtons;
        OfferCoinsDialog.callback = HighlightPlayButton;
    }

    public void HighlightPlayButton()
    {
        if (PlatformUtil.IsControllerSupportedPlatform())
        {
            StartCoroutine(SelectButtonLater(playButton));
        }
    }

    private void OnEnable()
    {
        foreach (Button button in buttonsToBeDisabled)
        {
            button.interactable = false;
        }

        OnGainUIFoxus();
        HighlightPlayButton();
    }

    private void OnDisable()
    {
        foreach (Button button in buttonsToBeDisabled)
        {
            button.interactable = true;
        }

        // Hands controller focus back to the choppa screen's play button.
        selectChoppa.HighlightPlayButton();
    }

    public void CloseDialog() {
        gameObject.SetActive(false);
    }


    public void FlyOilRig()
    {
        selectChoppa.Fly("testscene");
    }

    public void FlyDesert()
    {
        selectChoppa.Fly("desert");
    }

    public void FlySurvival()
    {
        selectChoppa.Fly("survival");
    }

    public void UnlockDesert()
    {
            selectChoppa.PurchaseDesert(PurchaseSuccessful);
    }

    /// <summary>
    /// After a discount only focus and the sound are restored, and the panels stay as they are
    /// until a purchase.
    /// </summary>
    public void DiscountSuccessful()
    {
        OnGainUIFoxus();
        purchaseSound.Play();
    }

    public void PurchaseSuccessful()
    {
        OnGainUIFoxus();
        purchaseSound.Play();
        desertLockedDialog.SetActive(false);
        desertUnlockedDialog.SetActive(true);
    }
}
