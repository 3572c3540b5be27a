/*
 * Single-event mission: the first SEAGULL_ATTACK_SURVIVED event completes it. Progress comes from
 * the base class, so it reads 0 until then and 1 after.
 */
using System;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

/*
 * Survive seagull attack
 */
[Serializable]
public class FowlPlayMission : Mission
{
    public FowlPlayMission()
    {
        RewardCoins = 5;

        missionText = BuildMissionText("mission.fowlplay", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.SEAGULL_ATTACK_SURVIVED)
        {
            Completed = true;
            return true;
        }
        return false;
    }
}
