/*
 * Shows popup panels for mission events: OnMissionComplete, OnNewMission and OnMissionStatus queue
 * a panel prefab per mission and play a clip. Update instantiates the queued panels in one batch
 * after instantiatePeriod, then shrinks and destroys each panel according to its MissionPanel
 * stateTime.
 */
using System;
using DG.Tweening;
using CydeVik.Log;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class MissionProgress : MonoBehaviour
{
    public GameObject missionCompletePanel;
    public GameObject newMissionPanel;
    public GameObject missionStatusPanel;
    public AudioClip complete;
    public AudioClip status;
    public AudioClip newMission;
    private AudioSource audioSource;

    /// <summary>
    /// Live panels; each prefab must carry a MissionPanel component.
    /// </summary>
    private List<GameObject> panels;

    void Awake()
    {
        panels = new List<GameObject>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Pending panels keyed by mission, so one mission shows at most one panel per batch.
    /// </summary>
    Dictionary<Mission, GameObject> missionPrefabs = new Dictionary<Mission, GameObject>();
    public float instantiatePeriod = 0.25f;
    private float instantiateTimer = 0f;
    // Update is called once per frame
    void Update () {

	  for(int i = 0; i < panels.Count; i++)
        {
            GameObject panel = panels[i];
            // After 4 seconds a panel shrinks over 0.25 seconds in late update, ignoring time
            // scale, and it is destroyed once past 4.25 seconds.
            if (panel.GetComponent<MissionPanel>().stateTime > 4f)
            {
                panel.transform.DOScale(0f, 0.25f).SetEase(Ease.OutBounce).SetUpdate(UpdateType.Late, true);
            }
            if (panel.GetComponent<MissionPanel>().stateTime > 4.25f)
            {
                panels.RemoveAt(i);
                Destroy(panel);
                
            }
        }

        instantiateTimer += Time.deltaTime;
        // For example, with the default of 0.25, a request queued now is shown on the first frame
        // more than 0.25 seconds later.
        if(instantiateTimer > instantiatePeriod)
        {
            foreach (Mission mission in missionPrefabs.Keys)
            {
                InstantiateNewPanel(missionPrefabs[mission], mission);
            }
            instantiateTimer = 0f;
            missionPrefabs.Clear();
        }

    }

    internal void OnMissionComplete(Mission mission)
    {
        
        DebugLog.Log("Mission completed {}", mission.MissionText);
        AddPanelToQueue(missionCompletePanel, mission);

        audioSource.Stop();
        audioSource.PlayOneShot(complete);
    }

    internal void OnNewMission(Mission mission)
    {
        
        DebugLog.Log("New mission {}", mission.MissionText);
        AddPanelToQueue(newMissionPanel, mission);

        audioSource.Stop();
        audioSource.PlayOneShot(newMission);
    }

    internal void OnMissionStatus(Mission mission)
    { 
        DebugLog.Log("New mission {}", mission.MissionText);
        AddPanelToQueue(missionStatusPanel, mission);

        audioSource.Stop();
        audioSource.PlayOneShot(status);
    }

    private void AddPanelToQueue(GameObject prefab, Mission mission)
    {
        // The timer restarts only for the first request of a batch, so later requests join that
        // batch instead of delaying it.
        if(missionPrefabs.Count <= 0)
        {
            instantiateTimer = 0f;
        }
        // A later request for the same mission replaces the earlier prefab; for example, status
        // followed by complete within one batch shows only the completion panel.
        if (missionPrefabs.ContainsKey(mission))
        {
            missionPrefabs.Remove(mission);
        }
        missionPrefabs.Add(mission, prefab);
    }

    

    private void InstantiateNewPanel(GameObject prefab, Mission mission)
    {
        var panel = Instantiate(prefab);
        panel.transform.SetParent(transform, false);

        panel.GetComponent<MissionPanel>().SetMission(mission);
        panels.Add(panel);
    }
}
