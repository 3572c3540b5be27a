/*
 * Lists the player's current missions as panels under this transform: OnEnable clears and rebuilds
 * them, and OnMissionReroll lets the old panels fall away while building new ones.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class MissionPanelParent : MonoBehaviour
{

    public GameObject missionPanelPrefab;
    private GameObject playButton;

	// Use this for initialization
	void Start ()
	{
	    // The path is relative to the parent, and the button is reselected after a reroll.
	    playButton = transform.parent.Find("Dialog/HorizontalButtons/PlayButton").gameObject;
	}

    private void InitializePanels()
    {
        GlobalPlayerState state = GlobalPlayerState.Instance;
        foreach (var mission in state.Missions)
        {
            var missionPanel = GameObject.Instantiate(missionPanelPrefab);
            // Passing false keeps the prefab's local layout instead of its world position.
            missionPanel.transform.SetParent(transform, false);

            var missionPanelComp = missionPanel.GetComponent<MissionPanel>();
            if (missionPanelComp == null)
            {
                Debug.LogWarning("MissionPanel prefab missing MissionPanel script");
            }
            else
            {
                missionPanelComp.SetMission(mission);
            }
        }
    }

    public void OnEnable()
    {
        foreach (Transform child in transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        InitializePanels();
    }

    public void OnMissionReroll()
    {
        foreach (Transform child in transform)
        {
            // Moving the old panels to the parent keeps them animating off screen while new panels
            // fill this transform. SetUpdate(true) lets the tweens run regardless of
            // Time.timeScale.
            child.transform.SetParent(transform.parent);
            child.DOMoveY(-30, 3.0f).SetUpdate(true);
            child.DORotate(new Vector3(0,0,Random.Range(-10f, 10f)), 0.25f).SetUpdate(true);
        }
        InitializePanels();
        EventSystem.current.SetSelectedGameObject(playButton);
    }
}
