/*
 * Mission completed by saving a person after a grab made while submerged. PERSON_GRAB events set a
 * flag, PERSON_SAVE counts only while it is set, and START_LEVEL or PLAYER_DEATH clears it.
 */
using System;
using SmartLocalization;
using UnityEngine;

/*
 * Save a person who was submerged in water.
 */
[Serializable]
public class SavePersonFromWaterMission : Mission
{
    private int count;
    private bool grabbedWhileSubmerged;
    private int progress;

    public SavePersonFromWaterMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.savePersonFromWater", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get { return progress / ((float) count); }
        set { }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PERSON_GRAB)
        {
            // Grab events must carry a bool under "submerged" for this cast to succeed.
            bool submerged = (bool) missionEvent.Properties["submerged"];
            if (submerged)
            {
                // The flag stays set through later dry grabs until a level start or a death.
                grabbedWhileSubmerged = true;
            }
            // Returning false keeps the manager from showing a panel for the grab.
            return false;
        }
        else if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            if (grabbedWhileSubmerged)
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
            grabbedWhileSubmerged = false;
            return false;
        }
        return false;
    }
}
