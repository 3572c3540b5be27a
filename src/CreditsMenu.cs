/*
 * Runs the credits screen. Start loads language data and, on controller platforms, focuses the
 * back button so a gamepad has a selection. Either that button or the Cancel input loads the
 * configure menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreditsMenu : MonoBehaviour
{
    public GameObject backButton;

	// Use this for initialization
	void Start () 
    {
        LanguageInitializer.Init();

        if (PlatformUtil.IsControllerSupportedPlatform())
        {
            EventSystem.current.SetSelectedGameObject(backButton);
        }
	}	

    public void BackToGonfigureMenu()
    {
        Application.LoadLevel("configuremenu_pc");
    }

    private void Update()
    {
        // GetButtonDown is true only on the frame Cancel is pressed, so holding it triggers a
        // single scene load.
        if (Input.GetButtonDown("Cancel"))
        {
            BackToGonfigureMenu();
        }
    }

}
