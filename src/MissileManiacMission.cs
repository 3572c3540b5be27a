/*
 * BasicMission with a goal of 1: the first DESTROY_MISSILE_CANNON event completes it, and that
 * goal fills the text placeholder.
 */
using System;
using SmartLocalization;

/*
 * Destroy a missile launcher
 */
[Serializable]
public class MissileManiacMission : BasicMission
{
    public MissileManiacMission()
    {
        RewardCoins = 5;
        goal = 1;
        
        missionText = BuildMissionText("mission.missileManiac", goal.ToString());
        missionEventType = MissionEventType.DESTROY_MISSILE_CANNON;
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }
}
