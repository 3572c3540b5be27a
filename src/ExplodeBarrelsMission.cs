/*
 * Three-barrel mission built on BasicMission: each BARREL_EXPLODE event counts, and the goal value
 * also fills the placeholder in the localized text.
 */
using System;
using SmartLocalization;

/*
 * Explode 3 barrels
 */
[Serializable]
public class ExplodeBarrelsMission : BasicMission
{
    public ExplodeBarrelsMission()
    {
        RewardCoins = 5;
        goal = 3;
        
        missionText = BuildMissionText("mission.explodeBarrels", goal.ToString());
        missionEventType = MissionEventType.BARREL_EXPLODE;
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }
}
