using UnityEngine;

// Spawns spawnCount coins from its position, one every interval, then removes itself.
public class ConstantSpawner : MonoBehaviour {

	public GameObject coinPrefab;
	public int spawnCount;
	public float interval = 0.1f;

	private float timer;

	void Update () {
		timer -= Time.deltaTime;
		while (timer <= 0f && spawnCount > 0) {
			Instantiate(coinPrefab, transform.position, Quaternion.identity);
			spawnCount--;
			timer += interval;
		}
		if (spawnCount <= 0) {
			Destroy(gameObject);
		}
	}
}
