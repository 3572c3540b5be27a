/*
 * BasicMission needing three PERSON_CLEANSED events; the goal of 3 also fills the placeholder in
 * the localized mission text.
 */
using System;
using SmartLocalization;

/*
 * Cleanse 3 people in a hot spring
 */
[Serializable]
public class NeedABathMission : BasicMission
{
    public NeedABathMission()
    {
        goal = 3;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.needABath", goal.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
        missionEventType = MissionEventType.PERSON_CLEANSED;
    }
}
