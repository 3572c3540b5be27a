/*
 * Mission completed by saving a person after a PERSON_BURN event. The flag set by the burn stays
 * until START_LEVEL or PLAYER_DEATH clears it.
 */
using System;
using SmartLocalization;
using UnityEngine;

/*
 * Save a person using smoke damage
 */
[Serializable]
public class SmokediverMission : Mission
{
    private int count;
    private bool smoked;
    private int progress;

    public SmokediverMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.smokeDiver", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get { return progress/((float) count); }
        set { }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PERSON_BURN)
        {
            // Any burn event sets the flag, and MissionManager also triggers an achievement for
            // it.
            smoked = true;
            return false;
        }
        else if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            // A save before any burn returns false; with count 1, the first save after a burn
            // completes the mission.
            if (smoked)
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
        else if (missionEvent.Type == MissionEventType.START_LEVEL || missionEvent.Type == MissionEventType.PLAYER_DEATH)
        {
            // Cleared on each level start and each death, so a burn must happen again.
            smoked = false;
            return false;
        }
        return false;
    }
}
