/*
 * Loads SelectChoppa.loadedLevel once it is fully streamed, or the tutorial scene instead on
 * non-Steam platforms where the tutorial hasn't been passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {

	private string loadedScene;
	public string tutorialScene;

	void Start () {
		LanguageInitializer.Init ();
		loadedScene = SelectChoppa.loadedLevel;

		if (!PlatformUtil.IsSteamSupportedPlatform() && !GlobalPlayerState.Instance.HasPassedTutorial) {
			loadedScene = tutorialScene;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.GetStreamProgressForLevel (loadedScene) == 1) {
			Application.LoadLevel (loadedScene);
		}

	}
}
