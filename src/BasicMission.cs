/*
 * Counts events of one type toward a fixed goal: a subclass constructor sets goal and
 * missionEventType, OnMissionEvent passes each matching event to IncrementProgress, and Progress
 * reports the ratio of the two.
 */
using System;
using SmartLocalization;
using UnityEngine;

[Serializable]
public abstract class BasicMission : Mission
{

    protected int goal;
    protected int progress;
    protected MissionEventType missionEventType;

    protected BasicMission() { }

    public override float Progress
    {
        // Goal must be set above zero by the subclass; for example, 2 of 3 gives 0.667.
        get { return progress / ((float) goal); }
        set { }
    }

    protected bool IncrementProgress()
    {
        progress++;
        if (progress >= goal)
        {
            Completed = true;
            return true;
        }
        return false;
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == missionEventType)
        {
            if(IncrementProgress()) { Completed = true; }
            return true;
        }
        return false;
    }
}
