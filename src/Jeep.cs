/*
 * The first blast hit flips the state to DEAD and starts a delayed coroutine that spawns the
 * effects and triggers burning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Jeep : MonoBehaviour
{
    private Animator animator;
    public JeepState state;

    public GameObject explosionPrefab, smokePrefab;
    
    public enum JeepState
    {
        IDLE, DEAD
    }

    // Start is called before the first frame update
    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void ApplyExplosionEffect()
    {
        // DEAD is set before the coroutine starts, so hits during the 0.3 second delay are ignored
        // and Explode runs only once.
        if (state != Jeep.JeepState.DEAD)
        {
            state = Jeep.JeepState.DEAD;
            StartCoroutine(Explode(0.3f));
        }
    }

    public IEnumerator Explode(float delay)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        var smoke = Instantiate(smokePrefab, transform.position, Quaternion.identity);
        // Parenting makes the smoke follow the jeep's transform.
        smoke.transform.SetParent(transform);
        animator.SetTrigger("burn");
    }
}
