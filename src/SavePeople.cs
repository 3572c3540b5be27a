/*
 * Mission counting PERSON_SAVE events in saved until three people are saved.
 */
using System;
using SmartLocalization;

/*
 * Save x people
 */
[Serializable]
public class SavePeople : Mission
{
    private int people;
    private int saved;

    public SavePeople()
    {
        people = 3;
        RewardCoins = 5;
        saved = 0;
        
        missionText = BuildMissionText("mission.savePeople", people.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            // Every save returns true, so the manager shows status or, at the third save,
            // completion.
            saved++;
            if (saved >= people)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }

    public override float Progress
    {
        // For example, 1 saved of 3 gives 0.333, shown as 33.
        get { return saved / (float) people; }
        set { }
    }
}
