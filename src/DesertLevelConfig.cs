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
		Vector3 res = new Vector3(pos.x, pos.y + (landpos.y - desertLand.transform.position.y), pos.z);
		return res;
	}
	
	protected override Quaternion GetSpawnRotation(Vector3 originalPlayerPosition)
	{
		Quaternion newRot = desertLand.GetRotationAt(originalPlayerPosition);
		return newRot;
	}

	protected override string GetLeaderboardId() {
		string s = "highscore_desert";
		return s;
	}

	protected override Vector3 GetPlayerSpawnOffset() {
		return new Vector3(0, 3.5f, 0);
	}
}
