/*
 * Supplies the Oil Rig asset folder, the highscore leaderboard id and an unrotated spawn.
 */
using UnityEngine;

public class OilRigLevelConfig : LevelConfig
{
	protected override string GetAssetPath()
	{
		return "Oil Rig/";
	}

	protected override Quaternion GetSpawnRotation(Vector3 originalPlayerPosition)
	{
		return Quaternion.identity;
	}

	protected override string GetLeaderboardId()
	{
		return "highscore";
	}
}
