/*
 * Switches between the in-level UI panels found under the canvas tagged "MenuCanvas". Awake caches
 * each panel by child name and shows the HUD. Each Show method records the menu state and
 * activates its own panel while deactivating the others, with tutorial visibility routed through
 * ShowTutorialInternal. ShowCompleteMenu is the one case that keeps the HUD visible alongside its
 * panel. ShowTutorial also freezes game time.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Serialized so the current menu state is visible in the inspector; it is written only by the
	/// Show methods.
	/// </summary>
	[SerializeField]
	private MenuState state;
	public enum MenuState { HUD, CONTINUE_MENU, FINISHED_MENU, PAUSE_MENU, TUTORIAL, COMPLETE_MENU, LEADERBOARD_MENU }

	public Transform Hud { get; private set;}

	public Transform ContinueMenu { get; private set;}

	public Transform FinishedMenu { get; private set;}

	public Transform PauseMenu { get; private set;}

	public Transform Tutorial { get; private set;}

	public Transform TVOSTutorial { get; private set;}

    public Transform CompleteMenu { get; private set; }

    public Transform LeaderboardMenu { get; private set; }

    private LevelConfig levelConfig;
	
	public void Awake() {
		// If no canvas is found, Awake returns before any panel is assigned, so the panel
		// properties stay null and the HUD is never shown.
		GameObject canvas = GameObject.FindGameObjectWithTag("MenuCanvas");
		// Looked up before the canvas check; ShowContinueMenu needs it to decide whether the Yes
		// button can be used.
		levelConfig = GameObject.FindObjectOfType<LevelConfig>();
        if (canvas == null) {
			CydeVik.Log.DebugLog.Log("Unable to find menu canvas");
			return;
		}
		this.Hud = canvas.transform.FindChild("Hud");
		this.ContinueMenu = canvas.transform.FindChild("ContinueMenu");
		// Child names differ from the property names for the finished and pause menus, so renaming
		// either child breaks this lookup.
		this.FinishedMenu = canvas.transform.FindChild("NewFinishedMenu");
		this.PauseMenu = canvas.transform.FindChild("NewPauseMenu");
		this.Tutorial = canvas.transform.FindChild("Tutorial");
		this.TVOSTutorial = canvas.transform.FindChild("TVOSTutorial");
        this.CompleteMenu = canvas.transform.FindChild("CompleteMenu");
        this.LeaderboardMenu = canvas.transform.FindChild("LeaderboardMenu");

		ShowHud();
	}

	public void ShowHud() {
		this.state = MenuState.HUD;
		this.Hud.gameObject.SetActive(true);
		this.ContinueMenu.gameObject.SetActive(false);
		this.FinishedMenu.gameObject.SetActive(false);
		this.PauseMenu.gameObject.SetActive(false);
		ShowTutorialInternal(false);
		this.CompleteMenu.gameObject.SetActive(false);
        this.LeaderboardMenu.gameObject.SetActive(false);
    }

	public void ShowContinueMenu() {
		this.state = MenuState.CONTINUE_MENU;
		this.Hud.gameObject.SetActive(false);
		this.ContinueMenu.gameObject.SetActive(true);
		this.FinishedMenu.gameObject.SetActive(false);
		this.PauseMenu.gameObject.SetActive(false);
		ShowTutorialInternal(false);
		this.CompleteMenu.gameObject.SetActive(false);
        this.LeaderboardMenu.gameObject.SetActive(false);

        // The Yes button is interactable only when the level config allows continuing with coins;
        // SurvivalLevelConfig always returns false here.
        ContinueMenu.FindChild("Dialog/ButtonHolder/YesButton").GetComponent<UnityEngine.UI.Button>().interactable = levelConfig.ContinuePossibleWithCoins();
	}

	public void ShowFinishedMenu(bool isHighScore) {
		this.state = MenuState.FINISHED_MENU;
		this.Hud.gameObject.SetActive(false);
		this.ContinueMenu.gameObject.SetActive(false);
		this.FinishedMenu.gameObject.SetActive(true);
        // Shows the NewHighScore banner only when the caller reports a high score.
        if (isHighScore) {
            FinishedMenu.FindChild("Dialog/NewHighScore").gameObject.SetActive(true);
        } else {
            FinishedMenu.FindChild("Dialog/NewHighScore").gameObject.SetActive(false);
        }
        LevelConfig.isHighScore = false; //reset
        this.PauseMenu.gameObject.SetActive(false);
		ShowTutorialInternal(false);
		this.CompleteMenu.gameObject.SetActive(false);
        this.LeaderboardMenu.gameObject.SetActive(false);
    }

	public void ShowPauseMenu() {
		this.state = MenuState.PAUSE_MENU;
		this.Hud.gameObject.SetActive(false);
		this.ContinueMenu.gameObject.SetActive(false);
		this.FinishedMenu.gameObject.SetActive(false);
		this.PauseMenu.gameObject.SetActive(true);
		ShowTutorialInternal(false);
		this.CompleteMenu.gameObject.SetActive(false);
        this.LeaderboardMenu.gameObject.SetActive(false);
    }

	public void ShowTutorial() {
		// A time scale of 0 halts time-scaled updates while the tutorial is shown.
		Time.timeScale = 0;
		this.state = MenuState.TUTORIAL;
		this.Hud.gameObject.SetActive(false);
		this.ContinueMenu.gameObject.SetActive(false);
		this.FinishedMenu.gameObject.SetActive(false);
		this.PauseMenu.gameObject.SetActive(false);
		ShowTutorialInternal(true);
		this.CompleteMenu.gameObject.SetActive(false);
        this.LeaderboardMenu.gameObject.SetActive(false);
    }

    public void ShowCompleteMenu()
    {
        this.state = MenuState.COMPLETE_MENU;
        // Unlike the other menus, the HUD stays active under the complete menu.
        this.Hud.gameObject.SetActive(true);
        this.ContinueMenu.gameObject.SetActive(false);
        this.FinishedMenu.gameObject.SetActive(false);
        this.PauseMenu.gameObject.SetActive(false);
        ShowTutorialInternal(false);
        this.CompleteMenu.gameObject.SetActive(true);
        this.LeaderboardMenu.gameObject.SetActive(false);

    }
    public void ShowLeaderboardMenu()
    {
        this.state = MenuState.LEADERBOARD_MENU;
        this.Hud.gameObject.SetActive(false);
        this.ContinueMenu.gameObject.SetActive(false);
        this.FinishedMenu.gameObject.SetActive(false);
        this.PauseMenu.gameObject.SetActive(false);
        ShowTutorialInternal(false);
        this.CompleteMenu.gameObject.SetActive(false);
        this.LeaderboardMenu.gameObject.SetActive(true);

    }

    /// <summary>
    /// When shown, controller-supported platforms get TVOSTutorial and others get Tutorial; when
    /// hidden, both branches deactivate both panels.
    /// </summary>
    private void ShowTutorialInternal(bool show) {
		if (show) {
			if (PlatformUtil.IsControllerSupportedPlatform()) {
				TVOSTutorial.gameObject.SetActive(true);
				Tutorial.gameObject.SetActive(false);
            } else {
				TVOSTutorial.gameObject.SetActive(false);
				Tutorial.gameObject.SetActive(true);
			}
		} else {
			if (PlatformUtil.IsControllerSupportedPlatform()) {
				TVOSTutorial.gameObject.SetActive(false);
				Tutorial.gameObject.SetActive(false);
			} else {
				TVOSTutorial.gameObject.SetActive(false);
				Tutorial.gameObject.SetActive(false);
			}
		}
    }
}
