/*
 * Mission counting TRAVERSE_HARD_ROUTE events against count, which is 1, so the first such event
 * completes it.
 */
using System;
using SmartLocalization;
using UnityEngine;

/*
 * Travel the hard route
 */
[Serializable]
public class HardRouteMission : Mission
{
    private int count;
    private int progress;

    public HardRouteMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.hardRoute", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.TRAVERSE_HARD_ROUTE)
        {
            // Returning true for every matching event makes MissionManager show the status or
            // completion panel.
            progress++;
            if (progress >= count)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }

    public override float Progress
    {
        // With count 1, this is 0 before the event and 1 after.
        get { return progress / ((float) count); }
        set { }
    }

  
}
