/*
 * Drops random hazards from above near the player while the level runs. Once delay has counted
 * down, every spawnFrequency seconds it spawns one random prefab at height 10, offset from the
 * player's x by a random amount within spread and clamped to minMaxX, with a random spin. After
 * lifetime seconds it stops; a lifetime of zero or less never stops it.
 */
using UnityEngine;

public class SurvivalSpawner : MonoBehaviour
{
    public GameObject[] stuffToSpawn;
    public float delay;
    public float lifetime;
    public Vector2 minMaxX;
    public float spawnFrequency = 2;
    public float spawnTorgue = 1;

    public Vector2 spread;



    float stateTime;
    float spawnTimer;
    float nextSpawn;

	void Start ()
    {
        spawnTimer = 0;
        stateTime = 0;
        // Read only here, so changing spawnFrequency after Start has no effect on spawning.
        nextSpawn = spawnFrequency;
    }

	void Update ()
    {
        if (!LevelConfig.IsRunning()) { return; }
        stateTime += Time.deltaTime;

        // stateTime keeps growing during the delay, so lifetime is measured from when the level
        // starts running, delay included.
        if (delay >= 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        if (lifetime > 0 && stateTime > lifetime)
        {
            return;
        }

        spawnTimer += Time.deltaTime;

        if (spawnTimer > nextSpawn)
        {
            var player = FindObjectOfType<PlayerLogic>();
            var newSpawnedObject = Instantiate<GameObject>(stuffToSpawn.GetRandom());

            float randomX = Random.Range(spread.x, spread.y);
            float spawnX = player.transform.position.x + randomX;

            // Clamped into the range from minMaxX.x to minMaxX.y; for example player x 8, randomX
            // 3 and minMaxX (-10, 10) give 11, which becomes 10.
            spawnX = Mathf.Min(spawnX, minMaxX.y);
            spawnX = Mathf.Max(spawnX, minMaxX.x);

            newSpawnedObject.transform.position = new Vector3(spawnX, 10);

            Rigidbody2D rb = newSpawnedObject.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                // The impulse grows with the body's mass and is drawn uniformly between -torque
                // and torque.
                var torque = spawnTorgue * rb.mass;
                rb.AddTorque(Random.Range(-torque, torque), ForceMode2D.Impulse);
            }

            // Reset to zero rather than reduced by nextSpawn, so any overshoot is dropped and each
            // interval runs slightly past spawnFrequency.
            spawnTimer = 0;
        }
    }

    /// <summary>
    /// Draws red lines at the lower bounds and green lines at the upper bounds in the editor, tall
    /// ones for minMaxX and short ones for spread, with spread drawn at world x rather than
    /// relative to the player.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        var red = new Color(1, 0, 0);
        var green = new Color(0, 1, 0);
        Gizmos.color = red;
        Gizmos.DrawLine(new Vector3(minMaxX.x, 0), new Vector3(minMaxX.x, 10));
        Gizmos.DrawLine(new Vector3(spread.x, 0), new Vector3(spread.x, 5));
        Gizmos.color = green;
        Gizmos.DrawLine(new Vector3(minMaxX.y, 0), new Vector3(minMaxX.y, 10));
        Gizmos.DrawLine(new Vector3(spread.y, 0), new Vector3(spread.y, 5));
    }
}
