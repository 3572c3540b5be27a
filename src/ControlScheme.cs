/*
 * Base for control components that read input, move the player and initialise.
 */
using UnityEngine;

public abstract class ControlScheme : MonoBehaviour
{
	public abstract bool ReadControls();

	public abstract void MovePlayer();

	public abstract void OnStart();
}
