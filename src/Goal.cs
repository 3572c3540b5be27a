/*
 * Rescue zone. When a People-tagged collider enters while the level is running, it tells the human
 * and the LevelConfig about the save, spawns coins and confetti, and plays a random goal sound.
 */
using UnityEngine;

public class Goal : MonoBehaviour {

	public GameObject coinPrefab;
	public GameObject confettiPrefab;

	public AudioClip[] onGoalSounds;

	private AudioSource audioSource;

	private LevelConfig levelConfig;
	private MissionManager missionManager;

	void Start () {
		levelConfig = FindObjectOfType<LevelConfig> ();
		missionManager = FindObjectOfType<MissionManager> ();
		audioSource = GetComponent<AudioSource>();
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == Constants.TAG_PEOPLE) {
			// An entry outside the RUNNING state is ignored entirely, with no effects or sound.
			if (levelConfig.levelState == LevelConfig.LevelState.RUNNING)
            {
                Human human = other.gameObject.GetComponent<Human>();

				if(human != null) {
					human.OnSave(this.gameObject);
				}

				if (levelConfig != null) 
				{
					// LevelConfig.OnSave returns how many coins to show, and that number becomes
					// the spawner's spawnCount.
					int spawnCount = levelConfig.OnSave(human);
					
					// The prefab's own position acts as an offset from the goal's position, so the
					// spawner appears relative to the goal.
					GameObject coinSpawner = Instantiate(coinPrefab, 
					                                                  coinPrefab.transform.position + gameObject.transform.position, 
					                                                  Quaternion.identity);

					coinSpawner.GetComponent<ConstantSpawner>().spawnCount = spawnCount;
				}
				
				Instantiate(confettiPrefab, confettiPrefab.transform.position + gameObject.transform.position, Quaternion.identity);
			
				audioSource.clip = Utils.GetRandom(onGoalSounds);
				audioSource.Play();
			}
		}
	}
}
