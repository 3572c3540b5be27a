/*
 * Owns the player's active missions: Awake finds every concrete Mission type by reflection,
 * CheckForMissions tops the list up with random picks, and the static Event routes gameplay events
 * through LaunchEvent to each mission. Completed missions are rewarded with coins and analytics
 * and then removed, while others trigger status panels through the MissionProgress found in the
 * scene. Instance is set in Awake, so Event only reaches missions after that. RerollMission swaps
 * one mission and refreshes the panel list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using CydeVik.Log;
using UnityEngine;
using Random = UnityEngine.Random;
using SmartLocalization;
using UnityEngine.Analytics;

public class MissionManager : MonoBehaviour
{
    private MissionProgress missionProgress;
    /// <summary>
    /// The number of missions CheckForMissions keeps assigned.
    /// </summary>
    private static int maxMissions = 1;
    public static MissionManager Instance { get; private set; }

    private Type[] allMissions;

    public GameObject coinPrefab;

    /// <summary>
    /// Scans all loaded assemblies for non-abstract types assignable to Mission. Each one needs a
    /// parameterless constructor, because the picks are created with Activator.CreateInstance.
    /// </summary>
    public Type[] GetAllMissions()
    {
        var type = typeof(Mission);
        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(s => s.GetTypes())
            .Where(p => type.IsAssignableFrom(p) && !p.IsAbstract).ToArray();
    }
    
    void Awake()
    {
        allMissions = GetAllMissions();
        Instance = this;
    }

    public void CheckForMissions()
    {
        // Looked up on each call; without a MissionProgress in the scene, nothing is checked or
        // assigned.
        missionProgress = FindObjectOfType<MissionProgress>();
        if (missionProgress == null)
        {
            return;
        }

        GlobalPlayerState player = GlobalPlayerState.Instance;
        for (int i = 0; i < player.Missions.Count; i++)
        {
            Mission mission = player.Missions[i];
            // Disabled missions are dropped; on level 1, each remaining one gets a status panel.
            if (!mission.IsEnabled())
            {
                player.Missions.RemoveAt(i);
            }
            else if (LevelConfig.levelNumber == 1)
            {
                missionProgress.OnMissionStatus(mission);
            }
        }

        // Refills to maxMissions, avoiding the type stored in player.LastMissionType.
        while (player.Missions.Count < maxMissions)
        {
            AssignNewMission(player.LastMissionType);
        }
    }

    /// <summary>
    /// Replaces all current missions with one new instance of the given type. The panel is notified
    /// only if CheckForMissions found a MissionProgress earlier.
    /// </summary>
    public void AssignSpecificMission(Type newMissionType)
    {
        GlobalPlayerState player = GlobalPlayerState.Instance;
        player.Missions.Clear();
        Mission mission = (Mission) Activator.CreateInstance(newMissionType);
        player.Missions.Add(mission);
        if (missionProgress != null)
        {
            missionProgress.OnNewMission(mission);
        }
    }

    private void AssignNewMission(Type lastMissionType)
    {
        AssignNewMission(lastMissionType, true);
    }

    /// <summary>
    /// Draws from allMissions until the type differs from lastMissionType (null allows any) and the
    /// new instance is enabled. The loop ends only then, so at least one enabled type other than
    /// lastMissionType must exist.
    /// </summary>
    private void AssignNewMission(Type lastMissionType, bool notify)
    {
        GlobalPlayerState player = GlobalPlayerState.Instance;

        Type newMissionType;
        bool notDifferent;
        Mission mission = null;
        do
        {
            newMissionType = Utils.GetRandom(allMissions);
            notDifferent = lastMissionType != null && lastMissionType == newMissionType;
            
            if (!notDifferent)
            {
                mission = (Mission)Activator.CreateInstance(newMissionType);
                if (!mission.IsEnabled())
                {
                    DebugLog.Log("Mission {} has been disabled", mission.MissionText);
                    notDifferent = true;
                    mission = null;
                }
            }
        } while (notDifferent);
        // notify is false for rerolls, where MissionPanelParent rebuilds the panels instead.
        player.Missions.Add(mission);

        if (missionProgress != null && notify)
        {
            missionProgress.OnNewMission(mission);
        }
    }

    /// <summary>
    /// Seconds left before the Select button can show status again.
    /// </summary>
    float statusTimer = 0;
    void Update()
    {
        if (Debug.isDebugBuild)
        {
            // Debug builds only: M replaces the first mission with a new random one, and S shows
            // its status.
            if (Input.GetKeyDown(KeyCode.M))
            {
                Type missionType = GlobalPlayerState.Instance.Missions[0].GetType();
                GlobalPlayerState.Instance.Missions.Clear();
                //This is just for testing missions. Misson should not be added after all are completed
                AssignNewMission(GlobalPlayerState.Instance.LastMissionType);
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                missionProgress.OnMissionStatus(GlobalPlayerState.Instance.Missions[0]);
            }
        }

        if (statusTimer > 0)
        {
            statusTimer -= Time.deltaTime;
        }
        // For example, pressing Select sets the timer to 3, so presses during the next three
        // seconds are ignored.
        if (Input.GetButtonDown("Select") && missionProgress != null && statusTimer <= 0 && GlobalPlayerState.Instance.Missions.Count > 0)
        {
            missionProgress.OnMissionStatus(GlobalPlayerState.Instance.Missions[0]);
            statusTimer = 3;
        }
    }

    /// <summary>
    /// Static entry point for gameplay code; it logs a warning instead of failing when no
    /// MissionManager has run Awake.
    /// </summary>
    public static void Event(MissionEvent missionEvent)
    {
        if (Instance != null)
        {
            Instance.LaunchEvent(missionEvent);
        }
        else
        {
            Debug.LogWarning("No MissionManager instance found");
        }
    }

    public void LaunchEvent(MissionEvent missionEvent)
    {
        GlobalPlayerState player = GlobalPlayerState.Instance;
        // Every mission sees every event, and a true result means the mission changed.
        for (int i = 0; i < player.Missions.Count; i++)
        {
            Mission mission = player.Missions[i];
            if (mission.OnMissionEvent(missionEvent))
            {
                if (mission.Completed)
                {
                    // Rewards, LastMissionType, the coin spawn and analytics happen only when a
                    // MissionProgress is present, but the mission is removed either way.
                    if (missionProgress != null)
                    {
                        missionProgress.OnMissionComplete(mission);
                        // The coin count returned by the player state is passed to the spawner's
                        // spawnCount.
                        int coins = player.OnMissionComplete(mission);
                        player.LastMissionType = mission.GetType();
                        var coinGO = Instantiate(coinPrefab);
                        var playerLogic = FindObjectOfType<PlayerLogic>();
                        // The coin object is placed on the player and parented to them so it
                        // follows their movement.
                        coinGO.transform.position = playerLogic.transform.position;
                        coinGO.transform.SetParent(playerLogic.transform);
                        coinGO.GetComponent<ConstantSpawner>().spawnCount = coins;
                        const string customEventName = "completeMission";
                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        parameters.Add("stage", LevelConfig.levelNumber);
                        parameters.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
                        parameters.Add("mission", mission.GetType().ToString());
                        Analytics.CustomEvent(customEventName, parameters);
                    }
                    player.Missions.RemoveAt(i);
                }
                else if (missionProgress != null)
                {
                    missionProgress.OnMissionStatus(mission);
                }
            }
        }

        // Achievements depend only on the event type, not on any mission.
        switch (missionEvent.Type)
        {
            case MissionEventType.SOMERSAULT:
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.STUNTMAN);
                break;
            case MissionEventType.NEUTRALIZE_SEAGULL:
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.PEST_CONTROL);
                break;
            case MissionEventType.PERSON_BURN:
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.FIRST_DEGREE_BURN);
                break;
            default:
                break;
        }
    }

    public void RerollMission(Mission mission)
    {
        // Passing the rerolled type as lastMissionType makes the replacement a different type.
        Type lastMissionType = mission.GetType();
        GlobalPlayerState.Instance.Missions.Remove(mission);
        AssignNewMission(lastMissionType, false);

        var missionPanelParent = FindObjectOfType<MissionPanelParent>();
        if (missionPanelParent != null)
        {
            missionPanelParent.OnMissionReroll();
        }

        // Restarts the reroll cooldown after each reroll.
        Timers.ResetTimer(Timer.MISSION_REROLL_COOLDOWN);
    }
}
