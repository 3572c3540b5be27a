/*
 * Mission completed by saving a person with no PERSON_DAMAGE event since the last START_LEVEL or
 * PLAYER_DEATH; any damage blocks saves until then.
 */
using System;
using SmartLocalization;
using UnityEngine;

/*
 * Save a person without damaging him.
 */
[Serializable]
public class SavePersonNoHarmMission : Mission
{
    private int count;
    private bool damaged;
    private int progress;

    public SavePersonNoHarmMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;

        missionText = BuildMissionText("mission.savePersonNoHarm", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get { return progress/((float) count); }
        set { }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PERSON_DAMAGE)
        {
            // Damage to anyone counts, because these events are not tied to the person later
            // saved.
            damaged = true;
            return false;
        }
        else if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            // With count 1, the first undamaged save completes the mission; a save after damage
            // returns false and shows nothing.
            if (!damaged)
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
            // Resets on each level start and each death.
            damaged = false;
            return false;
        }
        return false;
    }
}
