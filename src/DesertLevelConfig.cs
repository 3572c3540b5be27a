/*
 * Supplies desert values to the base level config, and places spawns on the DesertLand terrain
 * found in OnStart, so spawn calls need OnStart to have run first.
 */
using UnityEngine;

public class DesertLevelConfig : LevelConfig
{
	private DesertLand desertLand;

	protected override string GetAssetPath()
	{
		return "Desert/";
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		desertLand = FindObjectOfType<DesertLand>();
	}

	protected override Vector3 GetSpawnPosition(Vector3 pos)
	{
		Vector3 landpos = desertLand.GetPositionAt(pos.x);
		// Raises y by the land height above the land object's origin: a height of 5 with the
		// origin at 2 adds 3.
		return new Vector3(pos.x, pos.y + (landpos.y - desertLand.transform.position.y), pos.z);
	}
	
	protected override Quaternion GetSpawnRotation(Vector3 originalPlayerPosition)
	{
		return desertLand.GetRotationAt(originalPlayerPosition);
	}

	protected override string GetLeaderboardId() {
		return "highscore_desert";
	}

	protected override Vector3 GetPlayerSpawnOffset() {
		return new Vector3(0, 3.5f, 0);
	}
}
