/*
 * Spawns a random prefab from humans at each child tagged HumanSpawn and hides that marker; Reset
 * destroys the spawned humans and runs the spawn again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform : MonoBehaviour {
public GameObject[] humans;

public List<GameObject> spawnedHumans = new List<GameObject>();

void Start () {
    Setup();
}

void Setup() {
    foreach(Transform child in transform) {
        if(child.CompareTag("HumanSpawn")) {
            spawnedHumans.Add(Instantiate(Utils.GetRandom<GameObject>(humans), child.position, child.rotation));
            child.gameObject.SetActive(false);
        }
    }
}

public void Reset() {
    foreach(GameObject human in spawnedHumans) {
        Destroy(human);
    }
    spawnedHumans.Clear();
    // Hidden markers are still children, so respawning reuses the same points.
    Setup();
}

void Update () {

}
}
