/*
 * Mission that completes after three COLLECT_CRATE events, keeping its own counter instead of
 * using BasicMission.
 */
using System;
using SmartLocalization;

/*
 * Collect x amount of crates.
 */
[Serializable]
public class CollectCrates : Mission
{
    private int crates;
    private int cratesGoal;

    public CollectCrates()
    {
        crates = 0;
        cratesGoal = 3;

        RewardCoins = 5;

        missionText = BuildMissionText("mission.collectCrates", cratesGoal.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.COLLECT_CRATE)
        {
            // Any matching event returns true, so the manager shows either a status panel or, at
            // the third crate, completion.
            crates++;
            if (crates >= cratesGoal)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }

    public override float Progress
    {
        // For example, 2 crates of 3 gives 0.667, which ProgressText shows as 67.
        get { return ((float)crates) / cratesGoal; }
        set {}
    }
}
