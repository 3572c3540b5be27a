/*
 * Sets up a mission that needs three seagull neutralizations and pays five coins, with localized
 * mission and reward text.
 */
using System;
using SmartLocalization;

/*
 * Neutralize 3 Seagulls
 */
[Serializable]
public class PestControlMission : BasicMission
{
    public PestControlMission()
    {
        goal = 3;
        RewardCoins = 5;

        // Goal and RewardCoins must be assigned first, because their values are inserted into
        // these strings.
        missionText = BuildMissionText("mission.pestControl", goal.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
        missionEventType = MissionEventType.NEUTRALIZE_SEAGULL;
    }
}
