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
        TutorialScene t = FindObjectOfType<TutorialScene>();
        if(t != null) {
            t.OnPlayerSpawn();
        }
        SpawnPlayer();
    }

	public GameObject SpawnPlayer(Choppa choppa) {
        string name = choppa.Id;

        for(int i = 0; i < chopperPrefabs.Length; i++) {
			GameObject chopperPrefab = chopperPrefabs[i];
			if(chopperPrefab.GetComponent<ChoppaPrefabType>().choppaId == name) {
				GameObject chopper = Instantiate(chopperPrefab, transform.position, transform.rotation);
				Destroy(currentChoppaBody);
                currentChoppaBody = chopper;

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
