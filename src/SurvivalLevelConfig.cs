/*
 * Configures the survival mode level: it uses the "Oil Rig/" asset path, an identity spawn
 * rotation and the "survival" leaderboard id, and it refuses both continue options. StartUp sets
 * STARTING_UP, fires START_LEVEL, shows the intro text, and logs the selected choppa to analytics.
 * Two seconds later it shows "SURVIVE!" and calls Run.
 */
using UnityEngine;

public class SurvivalLevelConfig : LevelConfig {

    public SurvivalLevelConfig() {
    }

    override protected string GetAssetPath() {
        return "Oil Rig/";
    }

    override protected Quaternion GetSpawnRotation(Vector3 originalPlayerPosition) {
        return Quaternion.identity;
    }

    override protected string GetLeaderboardId() {
        return "survival";
    }

    override public void StartUp() {
        levelState = LevelState.STARTING_UP;

        if (missionManager != null) {
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.START_LEVEL));
        }

        ShowHelpText("STAY SAFE PILOT", 2);

        StartCoroutine(RunThisShit());

        UnityEngine.Analytics.Analytics.CustomEvent("startSurvival", new System.Collections.Generic.Dictionary<string, object>
            {
                { "choppa", GlobalPlayerState.Instance.SelectedChoppa.Name }
            });
    }

    public System.Collections.IEnumerator RunThisShit() {

        yield return new WaitForSeconds(2);
        ShowHelpText("SURVIVE!", 1);

        Run();

        yield return null;
    }

    override public bool ContinuePossibleWithCoins() {
        return false;
    }

    override public bool ContinuePossibleWithVideo() {
        return false;
    }

    override public System.Collections.IEnumerator Continue() {
        // Takes the base continue iterator and records a new best time if the stopwatch beats the
        // stored one, saving before returning the iterator.
        var con = base.Continue();
        if (stopwatchTimer > GlobalPlayerState.Instance.BestTime) {
            GlobalPlayerState.Instance.BestTime = stopwatchTimer;
            GlobalPlayerState.Save();
        }
        return con;
    }

    override public int GetScore() {
        // Score is elapsed seconds in rounded milliseconds; e.g. 12.3456 s gives 12346.
        return Mathf.RoundToInt(stopwatchTimer * 1000);
    }
}
