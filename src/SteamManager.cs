using UnityEngine;
using Steamworks;

// Keeps the Steam client running: one instance, made on first use and kept across scenes, starts
// Steam when it wakes, runs its callbacks every frame and shuts it down when destroyed.
public class SteamManager : MonoBehaviour {

	private static SteamManager instance;
	private bool initialized;

	public static bool Initialized {
		get { return Instance.initialized; }
	}

	private static SteamManager Instance {
		get {
			if (instance == null) {
				new GameObject("SteamManager").AddComponent<SteamManager>();
			}
			return instance;
		}
	}

	void Awake () {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		initialized = SteamAPI.Init();
	}

	void Update () {
		if (initialized) {
			SteamAPI.RunCallbacks();
		}
	}

	void OnDestroy () {
		if (instance != this) {
			return;
		}
		instance = null;
		if (initialized) {
			SteamAPI.Shutdown();
		}
	}
}
