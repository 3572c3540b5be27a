/*
 * Mission completed by the first SOMERSAULT event, since count is 1; the same event type also
 * triggers an achievement in MissionManager.
 */
using System;
using SmartLocalization;
using UnityEngine;

/*
 * Somersault
 */
[Serializable]
public class SomersaultMission : Mission
{
    private int count;
    private bool grabbedWhileSubmerged;
    private int progress;

    public SomersaultMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.somersault", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        // 0 before the somersault, 1 after.
        get { return progress/((float) count); }
        set { }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.SOMERSAULT)
        {
            progress++;
            if (progress >= count)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returning true keeps it eligible, because CheckForMissions and AssignNewMission drop
    /// missions that report false.
    /// </summary>
    public override bool IsEnabled()
    {
        return true;
    }
}
