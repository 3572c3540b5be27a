/*
 * Serializable wrapper holding a list of GameObjects as one nestable field.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ModuleList {
	public List<GameObject> list;
}
