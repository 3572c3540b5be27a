/*
 * Fills this transform with Steam leaderboard rows for one leaderboard id, taken from the scene's
 * LevelConfig or set by a caller. Loading is a two-step asynchronous chain.
 * StartLoadingLeaderboard clears old rows and asks Steam for the leaderboard, OnLeaderboardFound
 * then requests the entries, and OnLeaderboardScoresDownloaded adds one prefab row per entry and
 * hides the loading text. The id, request type and player name are kept in fields between these
 * steps, and the two CallResult handles are cancelled before each new load and on destroy.
 */
using CydeVik.Log;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardContent : MonoBehaviour {

    public GameObject loadingText;
    public GameObject leaderboardEntryPrefab;
    public Color currentPlayerTextColor;

    /// <summary>
    /// Each handle routes one pending Steam call's completion to its callback. The handles are kept
    /// as fields so a new load or OnDestroy can cancel them.
    /// </summary>
    protected CallResult<LeaderboardFindResult_t> m_LeaderboardFindResult_t;
    protected CallResult<LeaderboardScoresDownloaded_t> m_LeaderboardScoresDownloaded_t;

    private LevelConfig levelConfig;
    private string currentPlayerPersonaName;
    private string leaderboardId;
    private ELeaderboardDataRequest requestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;

    public void SetLeaderboardId(string leaderboardId) {
        this.leaderboardId = leaderboardId;
    }

    void Awake() {
        levelConfig = FindObjectOfType<LevelConfig>();
        if (levelConfig != null) {
            leaderboardId = GetLeaderboardId(levelConfig.level);
        }
    }

    /// <summary>
    /// Inverse of GetLeaderboardId for the three known ids; any other string falls back to OIL_RIG.
    /// </summary>
    public LevelConfig.Level GetLevel(string leaderboardId) {
        switch (leaderboardId) {
            case "highscore": {
                    return LevelConfig.Level.OIL_RIG;
                }
            case "highscore_desert": {
                    return LevelConfig.Level.DESERT;
                }
            case "survival": {
                    return LevelConfig.Level.SURVIVAL;
                }
            default: {
                    return LevelConfig.Level.OIL_RIG;
                }
        }
    }

    /// <summary>
    /// Levels other than these three give an empty id, and OnEnable's IsNullOrEmpty check then
    /// skips loading.
    /// </summary>
    public string GetLeaderboardId(LevelConfig.Level level) {
        switch (level) {
            case LevelConfig.Level.OIL_RIG: {
                    return "highscore";
                }
            case LevelConfig.Level.DESERT: {
                    return "highscore_desert";
                }
            case LevelConfig.Level.SURVIVAL: {
                    return "survival";
                }
            default: {
                    return string.Empty;
                }
        }
    }


    void OnEnable() {
        if (!string.IsNullOrEmpty(leaderboardId)) {
            StartLoadingLeaderboard();
        }
    }

    public void StartLoadingLeaderboard() {
        StartLoadingLeaderboard(ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser);
    }

    public void StartLoadingLeaderboard(ELeaderboardDataRequest requestType) {
        if (SteamManager.Initialized) {
            ResetLeaderboard();
            currentPlayerPersonaName = SteamFriends.GetPersonaName();
            this.requestType = requestType;

            // Cancelling both earlier handles keeps a late result from a previous load from adding
            // rows to the list just cleared.
            if (m_LeaderboardFindResult_t != null && m_LeaderboardScoresDownloaded_t != null) {
                m_LeaderboardFindResult_t.Cancel();
                m_LeaderboardScoresDownloaded_t.Cancel();
            }
            m_LeaderboardFindResult_t = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
            m_LeaderboardScoresDownloaded_t = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);

            SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(leaderboardId);
            m_LeaderboardFindResult_t.Set(hSteamAPICall);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed while looping by
    /// index. A child named LoadingText must exist, or loadingText stays null and the SetActive
    /// call throws.
    /// </summary>
    private void ResetLeaderboard() {
        Transform loadingText = null;

        for (int i = 0; i < transform.childCount; i++) {
            Transform tf = transform.GetChild(i);

            if (tf.name == "LoadingText") {
                loadingText = tf;
                continue;
            }

            Destroy(tf.gameObject);
        }

        loadingText.gameObject.SetActive(true);

    }

    public void OnLeaderboardFound(LeaderboardFindResult_t result, bool bIOFailure) {
        if (!SteamManager.Initialized) {
            DebugLog.Log("SteamManager not initialized");
            return;
        }

        // m_bLeaderboardFound is 0 when no leaderboard has this id. On that or an IO failure the
        // method returns with the loading text still shown.
        if (result.m_bLeaderboardFound == 0 || bIOFailure) {
            DebugLog.Log("There was an error retrieving leaderboard with id {}", leaderboardId);
            return;
        }

        // For the around-user request the range -15 to 15 counts rows relative to the player,
        // giving up to 31 rows: 15 above, the player, and 15 below.
        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(result.m_hSteamLeaderboard, requestType, -15, 15);
        m_LeaderboardScoresDownloaded_t.Set(hSteamAPICall);
    }

    public void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t result, bool bIOFailure) {

        if (!SteamManager.Initialized) {
            DebugLog.Log("SteamManager not initialized");
            return;
        }

        if (bIOFailure) {
            DebugLog.Log("There was an error retrieving leaderboard entries with id {}", leaderboardId);
            return;
        }

        for (int i = 0; i < result.m_cEntryCount; i++) {

            LeaderboardEntry_t entry;
            // Entries are read by index from the downloaded handle. A failed read skips that row,
            // so fewer rows than m_cEntryCount can appear.
            bool success = SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, out entry, null, 0);

            if (success) {
                string personaName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
                bool isCurrentPlayer = personaName == currentPlayerPersonaName;

                AddLeaderboardEntry(entry.m_nGlobalRank, personaName, entry.m_nScore, isCurrentPlayer);
            }
        }
        loadingText.SetActive(false);
    }

    private void AddLeaderboardEntry(int rank, string name, int score, bool isCurrentPlayer) {
        GameObject leaderboardEntry = GameObject.Instantiate(leaderboardEntryPrefab, transform, false);
        Transform rankTf = leaderboardEntry.transform.FindChild("Rank");
        Transform nameTf = leaderboardEntry.transform.FindChild("Name");
        Transform scoreTf = leaderboardEntry.transform.FindChild("Score");

        // D3 pads to at least three digits: rank 7 shows as 007, while rank 1234 stays 1234.
        rankTf.GetComponent<Text>().text = rank.ToString("D3");

        const int MAX_CHARACTERS = 15;

        if (name.Length > MAX_CHARACTERS) {
            name = name.Substring(0, MAX_CHARACTERS);
        }

        nameTf.GetComponent<Text>().text = ToUpper(name);

        string scoreText;
        if (GetLevel(leaderboardId) == LevelConfig.Level.SURVIVAL) {
            // Survival scores are treated as milliseconds, so 95500 is passed on as 95.5 seconds.
            scoreText = LevelConfig.GetFormattedTime(score / 1000f);
        } else {
            scoreText = score.ToString("D3");
        }
        scoreTf.GetComponent<Text>().text = scoreText;

        if (isCurrentPlayer) {
            rankTf.GetComponent<Text>().color = currentPlayerTextColor;
            nameTf.GetComponent<Text>().color = currentPlayerTextColor;
            scoreTf.GetComponent<Text>().color = currentPlayerTextColor;
        }

    }

    private string ToUpper(string inputString) {
        string result = string.Empty;
        foreach (char c in inputString) {
            result += char.ToUpper(c);
        }

        return result;
    }

    /// <summary>
    /// Cancels pending calls so no callback runs on this destroyed component.
    /// </summary>
    void OnDestroy() {
        if (m_LeaderboardFindResult_t != null && m_LeaderboardScoresDownloaded_t != null) {
            m_LeaderboardFindResult_t.Cancel();
            m_LeaderboardScoresDownloaded_t.Cancel();
        }
    }
}
