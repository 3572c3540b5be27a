/*
 * Drives the main menu. Start fixes the frame rate and cursor, then on non-controller platforms
 * syncs each choppa's EMPVulnerable flag with Constants.empVulnerability and saves at most once.
 * It also starts menu music and sends an analytics event. Board and AchievementUI set a pending
 * flag, then authenticate if needed. ProcessAuthentication reopens the requested UI after a
 * successful sign-in or clears both flags on failure. The remaining handlers load scenes, open
 * links, toggle dialogs, or kill the process to quit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Diagnostics = System.Diagnostics;
using CydeVik.Log;

public class MainMenu : MonoBehaviour {

	public static bool activatedPlayServices = false;
	public static bool askedToOpenBoard;
	public static bool askedToOpenAchievementUI;
	public GameObject exitDialog;
	public GameObject crosspromoDialog;
	public Texture2D customMouseCursorTexture;


	/// <summary>
	/// Defers selection by one frame, clearing the current selection before setting the new one.
	/// </summary>
	private System.Collections.IEnumerator SelectButtonLater(GameObject button)
	{
		yield return null;
		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(button);
	}

	public void HighLightButton(GameObject button){
		StartCoroutine(SelectButtonLater(button));
	}

	void Start() {
		if (Application.targetFrameRate != 60) {
			Application.targetFrameRate = 60;
		}

		Cursor.SetCursor(customMouseCursorTexture, new Vector2(0, 0), CursorMode.ForceSoftware);

		LanguageInitializer.Init ();
		if (!PlatformUtil.IsControllerSupportedPlatform()) {
			bool performSave = false;
			foreach(Choppa choppa in GlobalPlayerState.Instance.Choppas) {
				bool empVulnerable;
				// Choppas with no entry in the table keep their stored flag.
				bool hasEMP = Constants.empVulnerability.TryGetValue(choppa.Id, out empVulnerable);

				if (hasEMP && choppa.EMPVulnerable != empVulnerable) {
					choppa.EMPVulnerable = empVulnerable;
					performSave = true;
				}
			}

			// One save after the loop covers every changed choppa.
			if (performSave) {
				GlobalPlayerState.Save();
			}
		}

		MusicPlayer.Instance.StartMenuMusic();

		if (!Application.isMobilePlatform && SteamManager.Initialized) {
			string name = Steamworks.SteamFriends.GetPersonaName();
			CydeVik.Log.DebugLog.Log("Steam Friend name: {}", name);
		}

        UnityEngine.Analytics.Analytics.CustomEvent("menu", new System.Collections.Generic.Dictionary<string, object>());
		
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer) {
			AppiraterUtil.InitAppirater();
		}
	}
		
	/**
	 * If authentication is successful opens the leadboard
	 */
	public static void ProcessAuthentication (bool success) {
		// Board and AchievementUI run again now that the user is authenticated, so they show their
		// UI and clear their flag. If both flags were set, only the leaderboard opens and the
		// achievement flag stays set.
		if (success && askedToOpenBoard)
		{
			Board();
		} else if (success && askedToOpenAchievementUI) {
			AchievementUI();
		} else if (!success) {
			askedToOpenBoard = false;
			askedToOpenAchievementUI = false;
		}
	}

	public void SelectChoppa() {
		// Otherwise routes through the loading screen, which sends a player who hasn't passed the
		// tutorial to the tutorial scene.
		if (PlatformUtil.IsSteamSupportedPlatform() || GlobalPlayerState.Instance.HasPassedTutorial) {
			SceneManager.LoadScene("selectchoppa");
		} else {
			MusicPlayer.Instance.StopMusic();
			SceneManager.LoadScene("loadingscreen");
		}
	}

	/**
	 * button callback
	 */
	public void ShowLeaderboardUI() {
		Board();
	}

	/// <summary>
	/// Opens the Steam overlay directly rather than going through AchievementUI.
	/// </summary>
	public void ShowAchievementUI() {
		Steamworks.SteamFriends.ActivateGameOverlay("Achievements");
	}

	public void ShowConfigureScene() {
		SceneManager.LoadScene("configuremenu_pc");
	}

	/// <summary>
	/// The flag is set before authenticating so ProcessAuthentication knows which UI was requested.
	/// </summary>
	public static void Board(){	
		askedToOpenBoard = true;

		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(ProcessAuthentication);
		}
		else
		{
			Social.ShowLeaderboardUI();
			askedToOpenBoard = false;
        }
	}

	
	public static void AchievementUI() {	
		askedToOpenAchievementUI = true;

		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(ProcessAuthentication);
		}
		else
		{
			Social.ShowAchievementsUI();
			askedToOpenAchievementUI = false;
		}
	}

	public void ShowTwitter() {
		Application.OpenURL(Constants.CHOPPA_TWITTER);
	}
	
	public void ShowFacebook() {
		Application.OpenURL(Constants.CHOPPA_FACEBOOK);
	}
	
	public void ShowWeb() {
		Application.OpenURL(Constants.CHOPPA_WEB);
	}
	
	public void ShowReplays() {
	}

    public void CloseCrossPromoDialog()
    {        
        crosspromoDialog.GetComponent<CrossPromo>().CloseCrossPromo();
    }

    public void OpenExitDialog(){
		exitDialog.SetActive(true);
	}

	public void CloseExitDialog(){
		exitDialog.SetActive(false);
	}

	public void Quit() {
		// para poder fechar no Mac /PC
		Diagnostics.Process.GetCurrentProcess().Kill();
	}
}
