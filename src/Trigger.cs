/*
 * Calls OnTrigger on every listed Triggerable whenever any 2D collider enters, with no filter on
 * what enters, so each new entry fires them again. In the editor it draws a line to each target.
 */
using UnityEngine;

using CydeVik.Log;

public class Trigger : MonoBehaviour
{
	public Triggerable[] triggerables;
		
	void Start ()
	{
	}
	
	void Update ()
	{

	}

    public void OnTriggerEnter2D(Collider2D collision)
    {
        for (int i = 0; i < triggerables.Length; i++)
        {
            Triggerable triggerable = triggerables[i];
            triggerable.OnTrigger();
        }
    }

    public void OnDrawGizmos()
    {
        for (int i = 0; i < triggerables.Length; i++)
        {
            Triggerable triggerable = triggerables[i];
            Gizmos.DrawLine(transform.position, triggerable.transform.position);
        }
    }
}
