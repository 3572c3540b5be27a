/*
 * Sets the leaderboard dialog's localized title on Awake. Only when the scene has a LevelConfig
 * does it focus selectedObject on enable and close through MenuManager when Cancel is pressed.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeaderboardMenu : MonoBehaviour {

    public string leaderboardTitleLocalizedKey;
    public GameObject selectedObject;

    private LevelConfig levelConfig;
    private LeaderboardContent leaderboardContent;
    private Text leaderboardTitle;
    private MenuManager menuManager;

    void Awake() {
        levelConfig = FindObjectOfType<LevelConfig>();
        leaderboardContent = GetComponentInChildren<LeaderboardContent>();
        leaderboardTitle = transform.FindChild("Dialog/LeaderboardTitle").GetComponent<Text>();
        menuManager = FindObjectOfType<MenuManager>();
        if (levelConfig != null) {
            string levelName = LanguageManager.Instance.GetTextValue(levelConfig.level.ToString());
            // With a level, the title reads as the localized title, a space, then the localized
            // level name in parentheses. The level's lookup key is the enum member's name.
            leaderboardTitle.text = LanguageManager.Instance.GetTextValue(leaderboardTitleLocalizedKey) + " (" + levelName + ")";
        }
        else {
            leaderboardTitle.text = LanguageManager.Instance.GetTextValue(leaderboardTitleLocalizedKey);
        }
    }

    void OnEnable() {
        if (levelConfig != null) {
            EventSystem.current.SetSelectedGameObject(selectedObject);
        }
    }

    public void Close() {
        menuManager.ShowFinishedMenu(false);
    }

    public void Update() {
        // Polled every frame; Cancel is ignored when no LevelConfig was found in Awake.
        if (levelConfig != null && Input.GetButtonDown("Cancel")) {
            Close();
        }
    }
}
