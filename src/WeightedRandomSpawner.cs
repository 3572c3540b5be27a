/*
 * Holds an inspector-editable array of prefab entries, each wrapping one GameObject.
 */
using UnityEngine;
using System;

public class WeightedRandomSpawner : MonoBehaviour {

	[Serializable]
	public class ItemWithWeight {
		public GameObject item;
	}

	public ItemWithWeight[] prefabs;
}
