/*
 * Base type for objects that a Trigger activates by calling OnTrigger.
 */
using UnityEngine;

public abstract class Triggerable : MonoBehaviour {
    public abstract void OnTrigger();
}
