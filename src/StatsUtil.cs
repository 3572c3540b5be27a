using UnityEngine;

// Counts the player's lifetime stats in PlayerPrefs, each under its stat's name.
public static class StatsUtil {

	public enum Stat { COINS, SAVES, MISSIONS_COMPLETED, LOOT_CRATES, COINS_SPENT, DEATHS }

	public static void AddInt(Stat stat) {
		AddInt(stat, 1);
	}

	public static void AddInt(Stat stat, int amount) {
		PlayerPrefs.SetInt(stat.ToString(), GetInt(stat) + amount);
	}

	public static int GetInt(Stat stat) {
		return PlayerPrefs.GetInt(stat.ToString(), 0);
	}
}
