/*
 * Each LateUpdate shows or hides disabledObject from the boolean returned by
 * PropertySolver.GetBoolValue. The object is hidden when that value equals not: with not false it
 * hides on false, and with not true it hides on true. SetActive is called only when the state
 * actually has to change.
 */
using UnityEngine;

public class DisableByProperty : PropertySolver
{
    public GameObject disabledObject;
    public bool not;

    void Start()
    {

    }

    void LateUpdate()
    {

        if(GetBoolValue() == not)
        {
            if(disabledObject.activeSelf)
            {
                disabledObject.SetActive(false);
            }
        }
        else
        {
            if(!disabledObject.activeSelf)
            {
                disabledObject.SetActive(true);
            }
        }
    }
}
