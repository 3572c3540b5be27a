/*
 * Replaces itself with one prefab picked from prefabs via Utils.GetRandom. The copy takes this
 * object's position, rotation and parent, and this spawner object is then deactivated.
 */
using UnityEngine;

public class MultiSpawner : MonoBehaviour
{

    public GameObject[] prefabs;
    private GameObject spawned;

    // Use this for initialization
    void Start()
    {
        SpawnStuff();
    }

    private void SpawnStuff()
    {
        if (spawned != null)
        {
            Destroy(spawned);
            spawned = null;
        }

        spawned =
            Instantiate(Utils.GetRandom(prefabs), transform.position,
                transform.rotation);
        if (transform.parent != null)
        {
            spawned.transform.parent = transform.parent;
        }
        gameObject.SetActive(false);
    }
}
