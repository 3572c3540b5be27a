/*
 * Shows one level's rankings at a time by rebuilding a child menu from a prefab whenever a level
 * is picked. Enabling the object highlights the oil rig header button and loads that board. Each
 * Load method stores the chosen level before the shared rebuild reads it. Cancel deactivates the
 * object.
 */
using UnityEngine;

public class LeaderboardParent : MonoBehaviour {

    public GameObject leaderboardMenuPrefab;
    private GameObject menuInstance;
    private LeaderboardContent leaderboardContent;
    private LevelConfig.Level selectedLeaderboard;
    private GameObject oilrigButton;

    // Use this for initialization
    void Awake () {
        // Awake runs before OnEnable, so the button is found before OnEnable selects it.
        oilrigButton = transform.FindChild("Dialog/HeaderButtonHolder/OilRigButton").gameObject;
    }

    void OnEnable(){
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(oilrigButton);
        LoadOilRig();
    }

    private void SetLeaderboardAttributes() {
        if (menuInstance != null) {
            // Removes the previous board so that switching levels never stacks several menus.
            Destroy(menuInstance);
        }
        Transform dialog = transform.FindChild("Dialog");
        this.menuInstance = Instantiate(leaderboardMenuPrefab, dialog, false);
        // Shifts the board 0.6 world units down after it is placed under Dialog.
        menuInstance.transform.position += new Vector3(0, -0.6f, 0);
        menuInstance.SetActive(true);
        leaderboardContent = menuInstance.GetComponentInChildren<LeaderboardContent>();
        // Leaderboards
        leaderboardContent.SetLeaderboardId(leaderboardContent.GetLeaderboardId(selectedLeaderboard));
        // Load Leaderboard
        leaderboardContent.StartLoadingLeaderboard();
    }

    public void LoadOilRig() {
        selectedLeaderboard = LevelConfig.Level.OIL_RIG;
        SetLeaderboardAttributes();
    }

    public void LoadDesert() {
        selectedLeaderboard = LevelConfig.Level.DESERT;
        SetLeaderboardAttributes();
    }

    public void LoadSurvival() {
        selectedLeaderboard = LevelConfig.Level.SURVIVAL;
        SetLeaderboardAttributes();
    }

    public void Open() {
        gameObject.SetActive(true);
    }

    public void Close() {
        gameObject.SetActive(false);
    }
	
    void Update() {
        // Update only runs while the object is active, so Cancel is checked only while the panel
        // is open.
        if (Input.GetButtonDown("Cancel")){
            Close();
        }
    }
}
