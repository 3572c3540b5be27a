/*
 * Mission completed by the first SURVIVE_MISSILE_HIT event; its progress is all or nothing.
 */
using System;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

/*
 * Launch panic!
 */
[Serializable]
public class LaunchPanicMission : Mission
{
    

    public LaunchPanicMission()
    {
        RewardCoins = 5;

        missionText = BuildMissionText("mission.launchPanic", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        // Other event types return false, so the manager shows nothing for them.
        if (missionEvent.Type == MissionEventType.SURVIVE_MISSILE_HIT)
        {
            Completed = true;
            return true;
        }
        return false;
    }

    public override float Progress
    {
        get
        {
            // The int 1 or 0 converts to float, giving 100 or 0 in ProgressText.
            return Completed? 1:0;
        }
        set { }
    }
}
