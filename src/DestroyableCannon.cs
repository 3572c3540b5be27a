/*
 * Handles a cannon being hit by an explosion, the first time ApplyExplosionEffect is called. It
 * disables the listed behaviours, attaches a double-size smoke effect and reports a mission event.
 * The destroyed flag makes later calls do nothing, so the event counts once per cannon.
 */
using UnityEngine;

public class DestroyableCannon : MonoBehaviour
{
    public MonoBehaviour[] disabledStuff;

    public GameObject smokeParticlePrefab;

    private bool destroyed;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void ApplyExplosionEffect()
    {
        if (destroyed)
        {
            return;
        }
        destroyed = true;

        foreach (MonoBehaviour monoBehaviour in disabledStuff)
        {
            monoBehaviour.enabled = false;             
        }

        GameObject smoke = Instantiate(smokeParticlePrefab, transform.position, transform.rotation);
        smoke.transform.localScale = new Vector3(2, 2, 2);

        // Parenting the smoke makes it move with the cannon.
        smoke.transform.SetParent(transform);

        MissionManager.Event(new MissionEvent(MissionEventType.DESTROY_MISSILE_CANNON));
    }
}
