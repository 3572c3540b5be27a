/*
 * UI panel for one mission: SetMission points each child TextBinder at the mission, and Update
 * counts seconds alive in stateTime, which MissionProgress uses to expire panels. RerollMission
 * hands the mission to MissionManager.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.EventSystems;

public class MissionPanel : MonoBehaviour
{
    private Mission mission;

    public float stateTime = 0.0f;

    public void SetMission(Mission mission)
    {
        this.mission = mission;
        var textBinders = GetComponentsInChildren<TextBinder>();
        foreach (var textBinder in textBinders)
        {
            textBinder.targetObject = mission;
        }
    }

    void Update()
    {
        stateTime += Time.deltaTime;
    }

    
    public void RerollMission()
    {
        var missionManager = GameObject.FindObjectOfType<MissionManager>();
        missionManager.RerollMission(mission);
    }
}
