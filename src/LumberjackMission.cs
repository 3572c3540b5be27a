/*
 * Mission completed by destroying one sawblade: the first DESTROY_SAWBLADE event sets Completed.
 */
using System;
using SmartLocalization;

/*
 * Destroy a sawblade
 */
[Serializable]
public class LumberjackMission : Mission
{
    public LumberjackMission()
    {
        RewardCoins = 5;

        missionText = BuildMissionText("mission.lumberjack", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        // Completed is set before returning true, so MissionManager takes the completion path for
        // this event.
        if (missionEvent.Type == MissionEventType.DESTROY_SAWBLADE)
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
            // Reads 0 or 1, matching Completed.
            return Completed ? 1:0;
        }
        set { }
    }
}
