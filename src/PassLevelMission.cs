/*
 * Mission completed by a PASS_LEVEL event once LevelConfig.levelNumber reaches 3. Progress is read
 * from the level number rather than stored.
 */
using System;
using SmartLocalization;
using UnityEngine;

/*
 * Pass level
 */
[Serializable]
public class PassLevelMission : Mission
{
    private int passLevel;

    public PassLevelMission()
    {
        passLevel = 3;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.passLevel", passLevel.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        // For example, level 1 gives 0, level 2 gives 0.333, and level 4 or later is capped at 1.
        get { return Mathf.Min((LevelConfig.levelNumber-1) / (float)passLevel, 1.0f); }
        set { }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PASS_LEVEL)
        {
            if (LevelConfig.levelNumber >= passLevel)
            {
                Completed = true;
            }
            // Returns true even when not complete, so the manager shows status.
            return true;
        }
        return false;
    }
}
