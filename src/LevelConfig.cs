/*
 * Runs one generated stage of a level. Awake loads numbered prefab groups from Resources, and
 * Start lays out a row of modules from a generated character string. Update then drives the level
 * state from STARTING_UP to RUNNING, and on to FINISHED, CONTINUE or DEAD. The static levelNumber
 * survives scene reloads, so finishing a stage increments it and reloads the same scene to build
 * the next stage. Saving the last tagged person ends the stage, and a death goes through Continue,
 * which either offers a continue or calls Die. Subclasses supply the asset folder, the leaderboard
 * id and the spawn rotation.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CydeVik.Log;
using SmartLocalization;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public abstract class LevelConfig : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened level, so other code can reach it through
	/// IsRunning and similar static access.
	/// </summary>
	public static LevelConfig instance;

	/// <summary>
	/// Static, so it keeps its value across Application.LoadLevel; Finish increments it before
	/// reloading, and StartOver resets it to 1.
	/// </summary>
	public static int levelNumber = 1;

	/// <summary>
	/// Cell string returned by LevelGenerator for the current stage; GenerateLevel reads one module
	/// per character.
	/// </summary>
	public static char[] levelData;

	public static bool usingContinue;

	/// <summary>
	/// Set by Finish from GlobalPlayerState.OnFinishLevel and later passed to the finished menu in
	/// Die.
	/// </summary>
	public static bool isHighScore;

	public LevelConfig.Level level;

	/// <summary>
	/// Accumulates Time.deltaTime only while levelState is RUNNING.
	/// </summary>
	public float stopwatchTimer;

	public AudioClip[] passLevelClips;

	public LevelConfig.LevelState levelState;

	public GameObject chopper;

	public GameObject raft;

	/// <summary>
	/// Each entry is one numbered Resources subfolder; the list index is the difficulty group used
	/// by the '0'–'2' cells.
	/// </summary>
	protected List<ModuleList> blockerModules;

	/// <summary>
	/// Platform groups indexed the same way as blockerModules, chosen between minPlatform and
	/// maxPlatform.
	/// </summary>
	private List<ModuleList> rescueeModules;

	public Text helpText;

	public GameObject levelBoundaryPrefab;

	/// <summary>
	/// Seconds left before Update clears helpText; zero or less means no countdown.
	/// </summary>
	private float helpTextDuration;

	private MenuManager menuManager;

	protected MissionManager missionManager;

	/// <summary>
	/// Saved at generation so DoContinue can respawn the raft and player at the start cell.
	/// </summary>
	private Vector3 playerPosition;

	private Vector3 raftPosition;

	private PlayerSpawn playerSpawn;

	public int coinsPerContinue;

	protected FollowPlayer followPlayer;

	public GameObject tutorialHelperAfterTutorial;

	public GameObject[] overrideObstacles;

	/// <summary>
	/// Round-robin position in overrideObstacles, wrapped back to 0 when it runs past the end.
	/// </summary>
	private int overrideIndex;

	/// <summary>
	/// Held between the asynchronous Steam leaderboard lookup and the upload, because the callbacks
	/// only receive the call result.
	/// </summary>
	private int m_score;

	private string m_leaderboardId;

	private CGameID m_GameID;

	protected CallResult<LeaderboardFindResult_t> m_LeaderboardFindResult_t;

	protected CallResult<LeaderboardScoreUploaded_t> m_LeaderboardScoreUploaded_t;

	/// <summary>
	/// maxWideness and minWideness bound the random gap added before and after every module in
	/// GenerateLevel.
	/// </summary>
	public float maxWideness;

	public float minWideness;

	/// <summary>
	/// Restored by TogglePause when leaving PAUSED, so a pause during FINISHED returns to FINISHED.
	/// </summary>
	private LevelConfig.LevelState stateBeforePause;

	/// <summary>
	/// Holds the prefabs, not the instances, so ExistsAlreadyInLevel compares against prefab names
	/// without the instance clone suffix.
	/// </summary>
	private List<GameObject> spawnedObstacles = new List<GameObject>();

	/// <summary>
	/// Width used for the start cell, for the initial cursor offset and for any module without a
	/// Blocker component.
	/// </summary>
	private float defaultModuleWidth = 10f;

	public bool generateLevel = true;

	private readonly int MIN_COINS_PER_CONTINUE = 5;

	public int maxRescuees = 2;

	public int increaseRescueesLevel = 15;

	public int minLengthBase = 1;

	public int minLength = 5;

	public int maxLengthBase = 2;

	public int maxLength = 5;

	/// <summary>
	/// GenerateLevel divides levelNumber by these ratios; the smaller max ratio makes the upper
	/// difficulty grow faster than the lower one.
	/// </summary>
	public float minObstacleDifficultyRatio = 10f;

	public float maxObstacleDifficultyRatio = 3f;

	public float chopperMinY = 3.5f;

	protected abstract string GetAssetPath();

	protected abstract Quaternion GetSpawnRotation(Vector3 originalPlayerPosition);

	protected abstract string GetLeaderboardId();

	public static bool IsRunning()
	{
		return instance != null && instance.levelState == LevelConfig.LevelState.RUNNING;
	}

	public int CurrentScore { get; set; }

	public int CurrentStage
	{
		get
		{
			return levelNumber - 1;
		}
		set
		{
		}
	}

	public string CurrentTime
	{
		get
		{
			return GetFormattedTime(stopwatchTimer);
		}
	}

	public string BestTime
	{
		get
		{
			return GetFormattedTime(GlobalPlayerState.Instance.BestTime);
		}
	}

	/// <summary>
	/// Splits whole seconds and the fraction, e.g. 125.5 gives minutes 2, seconds 5 and
	/// milliseconds 500, formatted as 02:05:500.
	/// </summary>
	public static string GetFormattedTime(float time)
	{
		int seconds = (int)time % 60;
		int minutes = (int)time / 60;
		int milliseconds = (int)((time - (seconds + minutes * 60)) * 1000f);
		return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
	}

	public int HighScore
	{
		get
		{
			return GlobalPlayerState.Instance.GetHighScore(level);
		}
	}

	/// <summary>
	/// Counts the people still tagged in the scene; when none remain, the tutorial or the stage
	/// ends, and the SavePerson result is returned either way.
	/// </summary>
	internal int OnSave(Human human)
	{
		if (missionManager != null)
		{
			missionManager.LaunchEvent(new MissionEvent(MissionEventType.PERSON_SAVE));
		}
		GameObject[] remainingPeople = GameObject.FindGameObjectsWithTag(Constants.TAG_PEOPLE);
		SetRemainingPeople(remainingPeople.Length);
		int result = GlobalPlayerState.Instance.SavePerson(levelNumber);
		if (remainingPeople.Length < 1)
		{
			if (Object.FindObjectOfType<TutorialScene>())
			{
				StartCoroutine(FinishTutorial());
			}
			else
			{
				StartCoroutine(Finish());
			}
		}
		return result;
	}

	public void ShowHelpText(string text, float duration)
	{
		helpText.text = text;
		helpTextDuration = duration;
	}

	public void SetRemainingPeople(int amount)
	{
	}

	/// <summary>
	/// Module groups are loaded here rather than in Start so they exist before GenerateLevel runs;
	/// the group;name lines are logged for inspection.
	/// </summary>
	public void Awake()
	{
		instance = this;
		menuManager = Object.FindObjectOfType<MenuManager>();
		missionManager = Object.FindObjectOfType<MissionManager>();
		blockerModules = LoadModules(GetAssetPath() + "Blockers/");
		rescueeModules = LoadModules(GetAssetPath() + "Platforms/");
		string moduleOverview = string.Empty;
		moduleOverview = AppendModuleNames(moduleOverview, blockerModules);
		moduleOverview = AppendModuleNames(moduleOverview, rescueeModules);
		DebugLog.Log(moduleOverview);
	}

	private static string AppendModuleNames(string text, List<ModuleList> modules)
	{
		for (int group = 0; group < modules.Count; group++)
		{
			foreach (GameObject module in modules[group].list)
			{
				text = text + group + ";" + module.name + "\n";
			}
		}
		return text;
	}

	/// <summary>
	/// The CallResult handlers are created here, before any coroutine can call
	/// SendScoreToLeaderboard; the game id is only read when Steam is initialized.
	/// </summary>
	private void OnEnable()
	{
		if (SteamManager.Initialized)
		{
			m_GameID = new CGameID(SteamUtils.GetAppID());
		}
		m_LeaderboardFindResult_t = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
		m_LeaderboardScoreUploaded_t = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
	}

	/// <summary>
	/// Loads basePath+"0", basePath+"1" and so on until a folder yields no prefabs, so numbering
	/// must be contiguous; a gap stops loading at that point.
	/// </summary>
	private List<ModuleList> LoadModules(string basePath)
	{
		List<ModuleList> modules = new List<ModuleList>();
		int index = 0;
		string firstPath = basePath + index;
		bool done = false;
		while (!done)
		{
			DebugLog.Log("Loading assets from " + firstPath);
			ModuleList moduleList = new ModuleList();
			GameObject[] assets = Resources.LoadAll<GameObject>(basePath + index);
			if (assets.Length > 0)
			{
				DebugLog.Log(assets.Length + " assets found");
				moduleList.list = new List<GameObject>(assets);
				modules.Add(moduleList);
				index++;
			}
			else
			{
				DebugLog.Log("No assets found, discontinuing load");
				done = true;
			}
		}
		return modules;
	}

	protected virtual void OnStart()
	{
	}

	/// <summary>
	/// Generation runs before the camera is initialised, so the chopper spawned by GenerateLevel
	/// already exists, and StartUp then enters STARTING_UP.
	/// </summary>
	private void Start()
	{
		LanguageInitializer.Init();
		OnStart();
		if (generateLevel)
		{
			int rescuees = GenerateLevel();
			SetRemainingPeople(rescuees);
			followPlayer = Object.FindObjectOfType<FollowPlayer>();
			followPlayer.InitCamera();
		}
		StartUp();
	}

	protected virtual Vector3 GetSpawnPosition(Vector3 position)
	{
		return position;
	}

	/// <summary>
	/// Returns the number of 'P' cells actually placed. For example, with levelNumber 12 the code
	/// gives rescuees min(12/15+1, 2) = 1, minDifficulty (int)(1.2) = 1, maxDifficulty (int)(4) = 4
	/// clamped to blockerModules.Count-1, and lengths min(13, 5) = 5 and min(14, 5) = 5.
	/// </summary>
	protected int GenerateLevel()
	{
		LevelGenerator generator = new LevelGenerator();
		int rescueeCount = System.Math.Min(levelNumber / increaseRescueesLevel + 1, maxRescuees);
		int minDifficulty = System.Math.Min((int)(levelNumber / minObstacleDifficultyRatio), blockerModules.Count - 1);
		int maxDifficulty = System.Math.Min((int)(levelNumber / maxObstacleDifficultyRatio), blockerModules.Count - 1);
		int minLen = System.Math.Min(levelNumber + minLengthBase, minLength);
		int maxLen = System.Math.Min(levelNumber + maxLengthBase, maxLength);
		int minPlatform = System.Math.Min(levelNumber / 10, rescueeModules.Count - 1);
		int maxPlatform = System.Math.Min(levelNumber / 4, rescueeModules.Count - 1);
		DebugLog.Log("=================================================================================");
		DebugLog.Log("Level " + levelNumber);
		DebugLog.Log("generating with " + rescueeCount + " rescuees");
		DebugLog.Log("diff min=" + minDifficulty + " diff max=" + maxDifficulty);
		DebugLog.Log("min len=" + minLen + " max len=" + maxLen);
		DebugLog.Log("min platform=" + minPlatform + " max platform=" + maxPlatform);
		levelData = generator.Generate(minLen, maxLen, rescueeCount, minDifficulty, maxDifficulty);

		int rescueesPlaced = 0;
		// Integer division centres the row roughly on the origin, e.g. 7 cells gives 7/2*10 = 30,
		// so the cursor starts at -30.
		float cursor = -(levelData.Length / 2 * defaultModuleWidth);
		GameObject boundary = Object.Instantiate<GameObject>(levelBoundaryPrefab);
		float moduleSize = GetModuleSize(boundary);
		// The left boundary sits 30 units beyond the half-width of the boundary module, left of
		// the first cell.
		boundary.transform.position = new Vector3(cursor - moduleSize / 2f - 30f, 0f, 0f);

		for (int i = 0; i < levelData.Length; i++)
		{
			// The cursor advances through each cell as gap, half module, spawn at the centre, half
			// module, gap; any other character spawns nothing but still adds both gaps.
			cursor += Random.Range(minWideness, maxWideness);
			GameObject spawned = null;
			int difficulty = -1;
			switch (levelData[i])
			{
				case 'S':
				{
					cursor += defaultModuleWidth / 2f;
					Vector3 offset = new Vector3(cursor, 0f, 0f);
					Vector3 chopperStart = offset + chopper.transform.position;
					Vector3 raftStart = offset + raft.transform.position;
					Quaternion raftRotation = GetSpawnRotation(raftStart);
					raftPosition = GetSpawnPosition(raftStart);
					playerPosition = GetSpawnPosition(chopperStart) + GetPlayerSpawnOffset();
					GameObject spawnedChopper = Object.Instantiate(chopper, playerPosition, Quaternion.identity);
					playerSpawn = spawnedChopper.GetComponent<PlayerSpawn>();
					spawned = Object.Instantiate(raft, raftPosition, Quaternion.identity);
					// Only the z angle of the subclass rotation is applied, as a negative roll on
					// the spawned instance.
					spawned.transform.Rotate(new Vector3(0f, 0f, -raftRotation.eulerAngles.z));
					cursor += defaultModuleWidth / 2f;
					break;
				}
				case 'P':
				{
					// The upper bound is exclusive in the integer Random.Range, hence +1 so
					// maxPlatform itself can be chosen.
					int platformGroup = Random.Range(minPlatform, maxPlatform + 1);
					GameObject platform = Utils.GetRandom<GameObject>(rescueeModules[platformGroup].list.ToArray());
					moduleSize = GetModuleSize(platform);
					cursor += moduleSize / 2f;
					Vector3 platformPosition = GetSpawnPosition(new Vector3(cursor, 0f, 0f) + platform.transform.position);
					spawned = Object.Instantiate(platform, platformPosition, Quaternion.identity);
					difficulty = platformGroup;
					rescueesPlaced++;
					cursor += moduleSize / 2f;
					break;
				}
				case '0':
				case '1':
				case '2':
				{
					int obstacleGroup = (int)char.GetNumericValue(levelData[i]);
					// Up to 100 random picks try to avoid reusing a prefab name; if all of them
					// collide, the last pick is used anyway and the collision is logged.
					int attemptsLeft = 100;
					GameObject obstacle;
					do
					{
						int pick = Random.Range(0, blockerModules[obstacleGroup].list.Capacity);
						obstacle = blockerModules[obstacleGroup].list[pick];
						attemptsLeft--;
					}
					while (ExistsAlreadyInLevel(obstacle) && attemptsLeft > 0);
					if (ExistsAlreadyInLevel(obstacle))
					{
						DebugLog.Log("Unable to find an obstacle which didn't exist");
					}
					// In the editor, a non-empty overrideObstacles replaces the random pick in
					// turn, cycling through the array.
					if (Application.isEditor && overrideObstacles.Length > 0)
					{
						if (overrideIndex > overrideObstacles.Length - 1)
						{
							overrideIndex = 0;
						}
						obstacle = overrideObstacles[overrideIndex];
						overrideIndex++;
					}
					moduleSize = GetModuleSize(obstacle);
					cursor += moduleSize / 2f;
					Vector3 obstacleOffset = new Vector3(cursor, 0f, 0f) + obstacle.transform.position;
					Vector3 obstaclePosition = GetSpawnPosition(obstacleOffset);
					Quaternion obstacleRotation = GetSpawnRotation(obstacleOffset);
					spawned = Object.Instantiate(obstacle, obstaclePosition, Quaternion.identity);
					spawned.transform.Rotate(new Vector3(0f, 0f, -obstacleRotation.eulerAngles.z));
					cursor += moduleSize / 2f;
					spawnedObstacles.Add(obstacle);
					difficulty = obstacleGroup;
					break;
				}
			}
			// Any spawned object carrying a Blocker receives the chosen group as its Difficulty;
			// difficulty stays -1 for the start cell.
			if (spawned != null)
			{
				Blocker blocker = spawned.GetComponent<Blocker>();
				if (blocker != null)
				{
					blocker.SetDifficulty((Blocker.Difficulty)difficulty);
				}
			}
			cursor += Random.Range(minWideness, maxWideness);
		}

		// The right boundary mirrors the left one, 30 units past half its width after the final
		// cursor position.
		boundary = Object.Instantiate<GameObject>(levelBoundaryPrefab);
		moduleSize = GetModuleSize(boundary);
		boundary.transform.position = new Vector3(cursor + moduleSize / 2f + 30f, 0f, 0f);
		return rescueesPlaced;
	}

	protected virtual Vector3 GetPlayerSpawnOffset()
	{
		return new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Matches by name among the prefabs already placed in this generation.
	/// </summary>
	private bool ExistsAlreadyInLevel(GameObject prefab)
	{
		foreach (GameObject spawnedObstacle in spawnedObstacles)
		{
			if (prefab.name == spawnedObstacle.name)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Falls back to defaultModuleWidth when the prefab has no Blocker.
	/// </summary>
	private float GetModuleSize(GameObject platform)
	{
		Blocker blocker = platform.GetComponent<Blocker>();
		if (blocker != null)
		{
			return blocker.size;
		}
		return defaultModuleWidth;
	}

	private Dictionary<string, object> CreateEventData()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("stage", levelNumber);
		data.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
		return data;
	}

	public virtual void StartUp()
	{
		levelState = LevelConfig.LevelState.STARTING_UP;
		if (missionManager != null)
		{
			missionManager.LaunchEvent(new MissionEvent(MissionEventType.START_LEVEL));
		}
		ShowHelpText(LanguageManager.Instance.GetTextValue("ui.hud.stage") + " " + levelNumber, 2f);
		// Continue cost equals the stage number with a floor of MIN_COINS_PER_CONTINUE, e.g. stage
		// 3 costs 5 and stage 8 costs 8.
		coinsPerContinue = levelNumber;
		if (coinsPerContinue < MIN_COINS_PER_CONTINUE)
		{
			coinsPerContinue = MIN_COINS_PER_CONTINUE;
		}
		Analytics.CustomEvent("start", CreateEventData());
	}

	public void Run()
	{
		levelState = LevelConfig.LevelState.RUNNING;
		if (missionManager != null)
		{
			missionManager.CheckForMissions();
		}
		// tvOS players who have not passed the tutorial see it as soon as the stage starts
		// running.
		if (Application.platform == RuntimePlatform.tvOS && levelState == LevelConfig.LevelState.RUNNING && !GlobalPlayerState.Instance.HasPassedTutorial)
		{
			menuManager.ShowTutorial();
		}
	}

	/// <summary>
	/// Pause and Resume both rely on this toggle, so Resume restores the saved state only when the
	/// current state is PAUSED.
	/// </summary>
	public void TogglePause()
	{
		if (levelState == LevelConfig.LevelState.PAUSED)
		{
			levelState = stateBeforePause;
		}
		else
		{
			stateBeforePause = levelState;
			levelState = LevelConfig.LevelState.PAUSED;
		}
	}

	public IEnumerator FinishTutorial()
	{
		// The fanfare clip index grows by one every 5 stages and is capped at the last clip, e.g.
		// stage 12 picks clip 2.
		int fanfare = System.Math.Min(passLevelClips.Length - 1, levelNumber / 5);
		if (fanfare < 0)
		{
			fanfare = 0;
		}
		GetComponent<AudioSource>().PlayOneShot(passLevelClips[fanfare]);
		GlobalPlayerState.Instance.OnFinishTutorial();
		GlobalPlayerState.Save();
		TutorialScene tutorialScene = Object.FindObjectOfType<TutorialScene>();
		if (tutorialScene != null)
		{
			tutorialScene.OnTutorialFinished();
		}
		tutorialHelperAfterTutorial.SetActive(true);
		yield return new WaitForSeconds(5f);
		if (tutorialScene != null)
		{
			tutorialScene.SkipTutorialTransition();
		}
		yield return null;
	}

	public IEnumerator Finish()
	{
		// A death that has already moved the state to DEAD or CONTINUE blocks finishing in the
		// same stage.
		if (levelState == LevelConfig.LevelState.DEAD || levelState == LevelConfig.LevelState.CONTINUE)
		{
			yield break;
		}
		levelState = LevelConfig.LevelState.FINISHED;
		Analytics.CustomEvent("finish", CreateEventData());
		int fanfare = System.Math.Min(passLevelClips.Length - 1, levelNumber / 5);
		GetComponent<AudioSource>().PlayOneShot(passLevelClips[fanfare]);
		if (missionManager != null)
		{
			missionManager.LaunchEvent(new MissionEvent(MissionEventType.PASS_LEVEL));
		}
		menuManager.ShowCompleteMenu();
		isHighScore = GlobalPlayerState.Instance.OnFinishLevel(level, levelNumber);
		if (levelNumber == 10)
		{
			AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.ACE_PILOT);
		}
		else if (levelNumber == 15)
		{
			AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.TOP_GUN);
		}
		// Incremented before the reload so the reloaded scene generates the next stage;
		// CurrentScore then reflects the new number.
		levelNumber++;
		CurrentScore = levelNumber;
		// The wait here and the wait inside Restart add up to about 5 seconds before the scene
		// reloads.
		yield return new WaitForSeconds(2.5f);
		RestartLevel(2.5f);
		yield return null;
	}

	public virtual void OnDie()
	{
	}

	/// <summary>
	/// Shows the finished menu with the screenshot read from persistentDataPath, stops music, saves
	/// player state and sets the score to the last completed stage.
	/// </summary>
	public void Die()
	{
		OnDie();
		levelState = LevelConfig.LevelState.DEAD;
		if (missionManager != null)
		{
			missionManager.LaunchEvent(new MissionEvent(MissionEventType.PLAYER_DEATH));
		}
		Transform finishedMenu = menuManager.FinishedMenu;
		Texture2D screenshot = new Texture2D(1280, 720);
		screenshot.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/screenshot.png"));
		finishedMenu.FindChild("Dialog/RawImage/Screenshot").GetComponent<RawImage>().texture = screenshot;
		menuManager.ShowFinishedMenu(isHighScore);
		if (MusicPlayer.Instance != null)
		{
			MusicPlayer.Instance.StopMusic();
		}
		GlobalPlayerState.Save();
		CurrentScore = levelNumber - 1;
	}

	/// <summary>
	/// On Steam the score goes through two chained asynchronous calls, find then upload; elsewhere
	/// it is reported through Social only when the local user is authenticated.
	/// </summary>
	private void SendScoreToLeaderboard(int score)
	{
		if (PlatformUtil.IsSteamSupportedPlatform())
		{
			if (SteamManager.Initialized)
			{
				m_score = score;
				m_leaderboardId = GetLeaderboardId();
				SteamAPICall_t call = SteamUserStats.FindLeaderboard(m_leaderboardId);
				m_LeaderboardFindResult_t.Set(call, null);
			}
		}
		else if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, GetLeaderboardId(), null);
		}
	}

	public virtual int GetScore()
	{
		return levelNumber;
	}

	/// <summary>
	/// Failure to find the board clears the pending score and id; otherwise the upload uses
	/// KeepBest, so a lower score does not replace a better one.
	/// </summary>
	private void OnLeaderboardFound(LeaderboardFindResult_t result, bool bIOFailure)
	{
		if (!SteamManager.Initialized)
		{
			DebugLog.Log("SteamManager not initialized");
			return;
		}
		if (result.m_bLeaderboardFound == 0 || bIOFailure)
		{
			DebugLog.Log("There was an error retrieving leaderboard with id {}", m_leaderboardId);
			m_leaderboardId = null;
			m_score = 0;
			return;
		}
		DebugLog.Log("Uploading score value {} to Steam leaderboard", m_score.ToString());
		SteamAPICall_t call = SteamUserStats.UploadLeaderboardScore(result.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, m_score, null, 0);
		m_LeaderboardScoreUploaded_t.Set(call, null);
		SteamUserStats.StoreStats();
	}

	/// <summary>
	/// Clears the pending score and id whatever the outcome, ready for the next submission.
	/// </summary>
	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t result, bool bIOFailure)
	{
		if (result.m_bSuccess == 1)
		{
			DebugLog.Log("Score uploaded to leaderboard with id {}", m_leaderboardId);
			DebugLog.Log("Score changed: {}", (result.m_bScoreChanged == 1).ToString());
			DebugLog.Log("Score: {}", result.m_nScore.ToString());
		}
		else
		{
			DebugLog.Log("There was an error uploading the score to leaderboard with id {}", m_leaderboardId);
		}
		m_leaderboardId = null;
		m_score = 0;
	}

	public virtual bool ContinuePossibleWithCoins()
	{
		return GlobalPlayerState.Instance.coins >= coinsPerContinue;
	}

	public virtual bool ContinuePossibleWithVideo()
	{
		return false;
	}

	public IEnumerator DieTutorial()
	{
		ShowHelpText(LanguageManager.Instance.GetTextValue(Constants.TUTORIAL_DIE), 2f);
		RestartLevel(2f);
		yield return null;
	}

	/// <summary>
	/// Entered on a player death. The state is re-checked after the waits because Escape during
	/// CONTINUE calls Die, which moves the state to DEAD. A continue menu appears only when coins
	/// or video allow one; otherwise Die runs directly.
	/// </summary>
	public virtual IEnumerator Continue()
	{
		if (levelState == LevelConfig.LevelState.FINISHED)
		{
			yield break;
		}
		levelState = LevelConfig.LevelState.CONTINUE;
		if (MusicPlayer.Instance != null)
		{
			MusicPlayer.Instance.StopMusic();
		}
		Analytics.CustomEvent("die", CreateEventData());
		if (SteamManager.Initialized && PlatformUtil.IsSteamSupportedPlatform())
		{
			SteamUserStats.StoreStats();
		}
		yield return new WaitForSeconds(Random.Range(0.3f, 1f));
		if (Object.FindObjectOfType<ShareUtil>() != null)
		{
			Object.FindObjectOfType<ShareUtil>().TakeScreenshot();
		}
		SendScoreToLeaderboard(GetScore());
		yield return new WaitForSeconds(1.8f);
		if (levelState != LevelConfig.LevelState.CONTINUE)
		{
			yield break;
		}
		if (ContinuePossibleWithCoins() || ContinuePossibleWithVideo())
		{
			if (menuManager)
			{
				menuManager.ShowContinueMenu();
			}
		}
		else
		{
			Die();
		}
		yield return null;
	}

	public void ContinueWithCoins()
	{
		Dictionary<string, object> data = CreateEventData();
		data.Add("continueCoinAmount", coinsPerContinue);
		Analytics.CustomEvent("continueCoins", data);
		GlobalPlayerState.Instance.SpendCoins(coinsPerContinue);
		DoContinue(true);
	}

	/// <summary>
	/// The ad cooldown timer is reset only for a finished ad, and an unfinished ad leaves the
	/// player dead.
	/// </summary>
	private void DoContinueAds(bool adFinished)
	{
		if (adFinished)
		{
			Timers.ResetTimer(Timer.IN_GAME_CONTINUE_COOLDOWN);
		}
		DoContinue(adFinished);
	}

	/// <summary>
	/// Resets every Platform, replaces the tagged raft and player, respawns the player through the
	/// PlayerSpawn saved at generation and re-targets the camera before returning to RUNNING.
	/// </summary>
	private void DoContinue(bool adFinished)
	{
		if (!adFinished)
		{
			return;
		}
		foreach (Platform platform in Object.FindObjectsOfType<Platform>())
		{
			platform.Reset();
		}
		Object.Destroy(GameObject.FindGameObjectWithTag("Raft"));
		Object.Destroy(GameObject.FindGameObjectWithTag("Player"));
		Object.Instantiate(raft, raftPosition, Quaternion.identity);
		GameObject player = playerSpawn.SpawnPlayer();
		Object.FindObjectOfType<FollowPlayer>().OnContinue(player.GetComponent<PlayerLogic>());
		levelState = LevelConfig.LevelState.RUNNING;
		menuManager.ShowHud();
		Object.FindObjectOfType<CoinTextUpdater>().UpdateCoinText();
	}

	public void ContinueWithVideo()
	{
		Analytics.CustomEvent("continueAds", CreateEventData());
		Analytics.CustomEvent(AnalyticsEvents.WATCH_AD, new Dictionary<string, object>());
		AppiraterUtil.SignificantAppiraterEvent();
	}

	/// <summary>
	/// timeScale is reset because Pause sets it to 0, and the stage counter restarts at 1 before an
	/// immediate reload.
	/// </summary>
	public void StartOver()
	{
		Analytics.CustomEvent(AnalyticsEvents.START_OVER, CreateEventData());
		Time.timeScale = 1f;
		levelNumber = 1;
		StartCoroutine(Restart(0f));
	}

	public void RestartLevel(float waitForSeconds)
	{
		StartCoroutine(Restart(waitForSeconds));
	}

	public void GoToMainMenu()
	{
		// Restores normal time in case the menu was opened from a pause.
		Time.timeScale = 1f;
		SceneTransition transition = Object.FindObjectOfType<SceneTransition>();
		transition.fadeOnInit = false;
		transition.noSceneChange = false;
		transition.reverseDirection = false;
		transition.initialize("menutest_pc");
	}

	/// <summary>
	/// RESTARTING is set before the wait, so Update ignores gameplay states during the delay.
	/// </summary>
	private IEnumerator Restart(float waitForSeconds)
	{
		levelState = LevelConfig.LevelState.RESTARTING;
		yield return new WaitForSeconds(waitForSeconds);
		Application.LoadLevel(Application.loadedLevelName);
	}

	private void Update()
	{
		// Debug builds only: '+' raises the stage for the next generation, and 'f' forces a
		// finish.
		if (Debug.isDebugBuild)
		{
			if (Input.GetKeyDown("+"))
			{
				levelNumber++;
			}
			if (Input.GetKeyDown("f"))
			{
				StartCoroutine(Finish());
			}
		}
		// Escape or Pause resumes from PAUSED, pauses from RUNNING or FINISHED, and gives up a
		// pending continue by calling Die.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Pause"))
		{
			switch (levelState)
			{
				case LevelConfig.LevelState.PAUSED:
					Resume();
					break;
				case LevelConfig.LevelState.RUNNING:
				case LevelConfig.LevelState.FINISHED:
					Pause();
					break;
				case LevelConfig.LevelState.CONTINUE:
					Die();
					break;
			}
		}
		if (levelState == LevelConfig.LevelState.STARTING_UP)
		{
			// The stage stays in STARTING_UP until the camera exists and its drive has ended, then
			// Run starts play.
			if (followPlayer == null || followPlayer.CameraDriveActive)
			{
				return;
			}
			Run();
		}
		else if (levelState == LevelConfig.LevelState.RUNNING)
		{
			stopwatchTimer += Time.deltaTime;
		}
		if (helpTextDuration > 0f)
		{
			helpTextDuration -= Time.deltaTime;
			// The text is cleared once the countdown drops below zero.
			if (helpTextDuration < 0f)
			{
				ShowHelpText(string.Empty, 0f);
			}
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		DebugLog.Log("LevelConfig.OnApplicationPause(pauseStatus: {} )", pauseStatus.ToString());
		// Going to the background pauses only in states that Update would also pause.
		if (pauseStatus && (levelState == LevelConfig.LevelState.RUNNING || levelState == LevelConfig.LevelState.FINISHED))
		{
			Pause();
		}
	}

	public void SelectChoppa()
	{
		SceneTransition transition = Object.FindObjectOfType<SceneTransition>();
		transition.noSceneChange = false;
		transition.reverseDirection = false;
		transition.initialize("selectchoppa");
	}

	/// <summary>
	/// Resume toggles the pause back, so this is meant to be called while PAUSED.
	/// </summary>
	public void ShowHud()
	{
		menuManager.ShowHud();
		Resume();
	}

	public void Pause()
	{
		TogglePause();
		if (Object.FindObjectOfType<ShareUtil>() != null)
		{
			Object.FindObjectOfType<ShareUtil>().TakeScreenshot();
		}
		menuManager.ShowPauseMenu();
		// Setting timeScale to 0 stops time-driven gameplay until Resume sets it back to 1.
		Time.timeScale = 0f;
	}

	public void Resume()
	{
		TogglePause();
		Time.timeScale = 1f;
		menuManager.ShowHud();
	}

	public void Tutorial()
	{
		menuManager.ShowTutorial();
	}

	public enum Level
	{
		OIL_RIG,
		DESERT,
		SURVIVAL
	}

	public enum LevelState
	{
		INITIALIZING,
		STARTING_UP,
		RUNNING,
		PAUSED,
		CONTINUE,
		FINISHED,
		DEAD,
		RESTARTING
	}
}
