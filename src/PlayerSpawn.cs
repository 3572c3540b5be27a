/*
 * Instantiates the chopper prefab whose ChoppaPrefabType id matches a Choppa at this transform,
 * replacing the previous body. Start tells any TutorialScene about the spawn, then spawns the
 * globally selected chopper.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {

	public GameObject[] chopperPrefabs;
    public GameObject currentChoppaBody;
    public bool stationary;

    public GameObject SpawnPlayer() {
        Choppa currentChoppa = GlobalPlayerState.Instance.SelectedChoppa;

        return SpawnPlayer(currentChoppa);
	}

    void Start() {
        TutorialScene tutorial = FindObjectOfType<TutorialScene>();
        if(tutorial != null) {
            tutorial.OnPlayerSpawn();
        }
        SpawnPlayer();
    }

	public GameObject SpawnPlayer(Choppa choppa) {
        string choppaId = choppa.Id;

        // Linear search; the first matching prefab wins, and with no match a warning is logged,
        // null returned and the current body kept.
        for(int i = 0; i < chopperPrefabs.Length; i++) {
			GameObject chopperPrefab = chopperPrefabs[i];
			if(chopperPrefab.GetComponent<ChoppaPrefabType>().choppaId == choppaId) {
				GameObject chopper = Instantiate(chopperPrefab, transform.position, transform.rotation);
				Destroy(currentChoppaBody);
                currentChoppaBody = chopper;

				// Instantiate has already run PlayerLogic.Awake, so RigidBody is set here.
				if(stationary)
				{
				    PlayerLogic logic = currentChoppaBody.GetComponent<PlayerLogic>();
				    logic.SetStationary(true);
				    logic.RigidBody.isKinematic = true;
				}

				return chopper;
			}
		}

        Debug.LogWarning("Unable to spawn choppa type " + choppa.Id);

		return null;
	}

	void Update () {
	
	}
}
