/*
 * Holds all persistent player progress in one lazily loaded singleton that is read from and
 * written to a binary save file with BinaryFormatter. The first access to Instance runs Load,
 * which tries the internal save path, then on Android an external files directory, and otherwise
 * starts a fresh state; loaded choppas get their stats clamped. Gameplay calls such as SavePerson,
 * CollectLootCrate and OnMissionComplete go through AddCoins, which applies the coin rate, updates
 * stats and can trigger achievements. Awesomeness drives a square-root rank scheme. Changes live
 * in memory until Save is called.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using CydeVik.Log;

[Serializable]
public sealed class GlobalPlayerState
{
    // This class is a singleton implemented via properties

    // === STATIC VALUES ===
    private static GlobalPlayerState instance;

    /// <summary>
    /// Name of the file that both Load and Save use, appended to a platform-specific directory.
    /// Load also looks for it under Android external storage.
    /// </summary>
    public const string SAVE_FILE_NAME = "choppa_alpha.sav";

    // === BEHAVIOUR SETTINGS ===
    [NonSerialized]
    public static readonly float MAX_POWER = 5f;
    [NonSerialized]
    public static readonly float MAX_ARMOR = 5f;
    [NonSerialized]
    public static readonly float MAX_LADDER = 5f;

    // Appending new Choppa types: 1) class definition, 2) update this static array!
    [NonSerialized]
    public static Choppa[] ALL_CHOPPAS = {
        new StarterChoppa(),
        new BasicChoppa(),
        new ImaginaryChoppa(),
        new OriginalChoppa(),
        new SteamChoppa(),
        new CargoChoppa(),
        new CargoDesertChoppa(),
        new MilitaryChoppa(),
        new RedCamoMilitaryChoppa(),
        new UfoChoppa(),
        new BalloonChoppa(),
        new GoldenBoyChoppa(),
        new SantaSledChoppa()
    };

    /// <summary>
    /// Awesomeness points per rescued person, per VIP and per hard route. SavePerson and
    /// TraverseHardRoute add them to awesomeness, which feeds the rank formula.
    /// </summary>
    private const int AWESOMENESS_PERSON = 1;
    private const int AWESOMENESS_VIP = 2;
    private const int AWESOMENESS_ROUTE = 1;

    public static readonly int BASE_DESERT_COST = 200;
    public static readonly int DISCOUNTED_DESERT_COST = 50;

    private const int COINS_FREE_GIFT = 20;


    // === SAVED STATE ===
    private long timestamp;

    public bool isFirstTimeGameServicesAuthentication = true;

    /// <summary>
    /// These fields are serialized with the rest of the object, as are the backing fields of
    /// auto-properties such as BestTime. Static fields are not part of the save.
    /// </summary>
    public int coins;
    public long awesomeness;

    private Choppa selectedChoppa;

    /// <summary>
    /// Single high score field. GetHighScore still folds it into the OIL_RIG score, so a value
    /// stored here keeps counting for that level.
    /// </summary>
    [Obsolete]
    private int highScore;

    private List<LevelConfig.Level> unlockedLevels;
    private int desertCost;

    private IDictionary<LevelConfig.Level, int> scores;

    /// <summary>
    /// Adds COINS_FREE_GIFT straight to coins and the coin stat, bypassing AddCoins, so neither the
    /// coin rate nor the 1000-coin achievement check applies. The amount is returned boxed as an
    /// object.
    /// </summary>
    public static object GiveFreeGift()
    {
        StatsUtil.AddInt(StatsUtil.Stat.COINS, COINS_FREE_GIFT);
        Instance.coins += COINS_FREE_GIFT;
        return COINS_FREE_GIFT;

    }

    // Functionality to add new Choppas
    // 1. Add the class to CHOPPAS
    // 2. Add the name into the English resource file
    // 3. If needed add the sprite to Sprite > UnitsSpriteSheet
    private List<Choppa> choppas;

    private List<Mission> missions;

    private GlobalPlayerState()
    {
    }
    /// <summary>
    /// The first access loads from disk. Later accesses return the same object until ResetProgress
    /// or ReplaceInstanceAndSave replaces it.
    /// </summary>
    public static GlobalPlayerState Instance {
        get {
            if (instance == null) {
                instance = Load();
            }
            return instance;
        }
    }

    public Choppa SelectedChoppa {
        get {
            // With nothing selected, the first owned choppa is used. This needs at least one
            // DefaultChoice entry in ALL_CHOPPAS.
            if (selectedChoppa == null) {
                selectedChoppa = Choppas[0];
            }
            return selectedChoppa;
        }
        set {
            selectedChoppa = value;
        }
    }

    public float BestTime { get; set; }

    public int DesertCost
	{
		get 
		{
			// A stored cost of zero or less counts as unset, so a fresh state reports
			// BASE_DESERT_COST, which is 200.
			if (desertCost <= 0) {
				return BASE_DESERT_COST;
			}
			return desertCost;
		}
		set { desertCost = value; }
	}
    /// <summary>
    /// Returns the first DefaultChoice choppa in ALL_CHOPPAS order, or null if there is none.
    /// </summary>
    public Choppa GetDefaultChoppa()
    {
        foreach (Choppa c in ALL_CHOPPAS)
        {
            if (c.DefaultChoice)
            {
                return c;
            }
        }
        return null;  
    }

    public List<Choppa> Choppas
    {
        get
        {
            if (choppas == null)
            {
                choppas = InitDefaultChoppas();
            }
            return choppas;
        }

        set { choppas = value; }
    }

    public bool IsTutorialShown { get; internal set; }

    public bool IsSoundMuted { get; internal set; }

    public bool IsMusicMuted { get; internal set; }

    public List<Mission> Missions {
        get {
            if (missions == null) {
                missions = new List<Mission>();
            }
            return missions;
        }
        set { missions = value; }
    }

    public Type LastMissionType { get; internal set; }

    public bool HasPassedTutorial { get; private set; }

    /// <summary>
    /// The owned list starts with every ALL_CHOPPAS entry flagged DefaultChoice. It holds
    /// references to the same instances as the static array.
    /// </summary>
    private List<Choppa> InitDefaultChoppas() {
        List<Choppa> choppasInit = new List<Choppa>();
        for (int i = 0; i < ALL_CHOPPAS.Length; i++)
        {
            Choppa c = ALL_CHOPPAS[i];
            if (c.DefaultChoice)
            {
                choppasInit.Add(c);
            }
        }
        return choppasInit;
    }

    /// <summary>
    /// Counts a save, adds one awesomeness and checks the five-saves achievement. It returns the
    /// coins actually granted after the coin rate.
    /// </summary>
    internal int SavePerson(int addCoins) {
		StatsUtil.AddInt(StatsUtil.Stat.SAVES);
        awesomeness += AWESOMENESS_PERSON;
        if (StatsUtil.GetInt(StatsUtil.Stat.SAVES) >= 5)
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.GETTING_WARMED_UP);
        return AddCoins(addCoins);
    }

    private int AddCoins(int addCoins) {
        return AddCoins(addCoins, true);
    }

    /// <summary>
    /// Single path for coin gains. The stat grows by the final amount and is not lowered by
    /// SpendCoins, so the 1000-coin achievement tracks lifetime earnings rather than the balance.
    /// Example: 3 coins at rate 2 adds 6 to both the balance and the stat.
    /// </summary>
    private int AddCoins(int addCoins, bool useCoinRate) {
        int finalAddCoins = 0;
        if (useCoinRate)
        {
            finalAddCoins = addCoins * CoinRate();
        }
        else
        {
            finalAddCoins = addCoins;
        }
        StatsUtil.AddInt(StatsUtil.Stat.COINS, finalAddCoins);
        coins += finalAddCoins;
        if (StatsUtil.GetInt(StatsUtil.Stat.COINS) >= 1000)
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.DANCING_IN_DOUGH);
        return finalAddCoins;
    }

    internal int OnMissionComplete(Mission mission) {
        StatsUtil.AddInt(StatsUtil.Stat.MISSIONS_COMPLETED);
        return AddCoins(mission.RewardCoins);
    }

    public int TraverseHardRoute() {
		awesomeness += AWESOMENESS_ROUTE;
		return AddCoins(1);
	}

	/// <summary>
	/// X3 and X2 crates give 3 and 2 base coins, and any other type gives 1, before the coin rate.
	/// For example, an X3 crate with a doubler active returns 6.
	/// </summary>
	public int CollectLootCrate(LootCrate.LootType type) {
		StatsUtil.AddInt(StatsUtil.Stat.LOOT_CRATES);
        int addCoins = 0;
        if (LootCrate.LootType.X3.Equals(type))
        {
            addCoins = 3;
        }
        else if(LootCrate.LootType.X2.Equals(type))
        {
            addCoins = 2;
        }
        else
        {
            addCoins = 1;
        }
        addCoins = AddCoins(addCoins);
        return addCoins;
    }

    /// <summary>
    /// The rate is 1, or 2 when the selected choppa doubles coins or the coin-doubler ad timer is
    /// still running. Both together still give 2.
    /// </summary>
    public static int CoinRate() {
        int coinRate = 1;
        if (Instance.SelectedChoppa.CoinDoubler || Timers.GetRemaining(Timer.COIN_DOUBLER_AD) > 0)
            coinRate *= 2;
        return coinRate;
    }

    /// <summary>
    /// Rank is the floor of the square root, so rank r starts at r squared awesomeness. For
    /// example, 10 awesomeness gives rank 3.
    /// </summary>
    public int GetCurrentRank() {
        return (int) Mathf.Floor(Mathf.Sqrt(awesomeness));
    }

    public long GetRankMaxAwesomeness() {
        return GetRankMaxAwesomeness(GetCurrentRank());
    }


    [Obsolete]
    public int GetHighScore() {
        return highScore;
    }

    public List<LevelConfig.Level> GetUnlockedLevels() {
        // A null or empty list is replaced by one holding only OIL_RIG, so the returned list is
        // never empty.
        if (unlockedLevels == null || unlockedLevels.Count < 1) {
            unlockedLevels = new List<LevelConfig.Level>();
            unlockedLevels.Add(LevelConfig.Level.OIL_RIG);
        }
        return unlockedLevels;
    }

    public IDictionary<LevelConfig.Level, int> GetScores()
    {
        if (scores == null)
        {
            scores = new Dictionary<LevelConfig.Level, int>();
        }
        return scores;
    }

    public int GetHighScore(LevelConfig.Level level)
    {
        IDictionary<LevelConfig.Level, int> scoreMap = GetScores();
        int highScore = 0;
        // Looking up a level that has no entry adds it with 0, so this getter also grows the
        // scores map.
        if (!scoreMap.TryGetValue(level, out highScore)) {
            scoreMap.Add(level, 0);
        }
        // For OIL_RIG, the single highScore field is merged in with Math.Max.
        if(level == LevelConfig.Level.OIL_RIG)
        {
            highScore = Math.Max(highScore, this.highScore);
        }
        return highScore;
    }

    /// <summary>
    /// Stores the score only if it strictly beats the previous best, which for OIL_RIG includes the
    /// single legacy field, and returns whether it did. Nothing is written to disk here.
    /// </summary>
    public bool OnFinishLevel(LevelConfig.Level level, int score)
    {
        IDictionary<LevelConfig.Level, int> scoreMap = GetScores();
        int prevScore = GetHighScore(level);
        if(score > prevScore)
        {
            scoreMap[level] = score;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rank r begins at r squared awesomeness, and rank 0 or below gives 0. The float Pow result is
    /// cast back to long.
    /// </summary>
    public static long GetRankMaxAwesomeness(int rank) {
        if (rank <= 0) {
            return 0;
        }
        return (long) Mathf.Max(1, Mathf.Pow(rank, 2));
    }

    /// <summary>
    /// Fraction of the way from the start of the current rank to the start of the next. At 10
    /// awesomeness, rank 3 spans 9 to 16, so progress is (10-9)/(16-9), about 0.14. At 0
    /// awesomeness it is 0/1, which is 0.
    /// </summary>
    public float GetRankProgress() {
        int currentRank = GetCurrentRank();
        return (awesomeness - GetRankMaxAwesomeness()) / (float) (GetRankMaxAwesomeness(currentRank + 1) - GetRankMaxAwesomeness());
    }

    // === SERIALIZATION ===
    public static void ReplaceInstanceAndSave(bool useiCloud) {
        if (useiCloud) {
        } else {
            // Rereads the save file into the singleton, replacing the in-memory state, then writes
            // it straight back. File.Open with FileMode.Open throws if no save file exists.
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open (GetSaveFilePath(), FileMode.Open);
            try
            {
                instance = (GlobalPlayerState) bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }

            Save ();
        }
    }

    public static GlobalPlayerState Load()
    {
        BinaryFormatter bf = new BinaryFormatter();

        GlobalPlayerState result = null;
        bool loaded = false;

        // normal behavior on other than tvOS
        if (!loaded && File.Exists(GetSaveFilePath()) && Application.platform != RuntimePlatform.tvOS)
        {
            loaded = true;
            FileStream file = File.Open(GetSaveFilePath(), FileMode.Open);
            try
            {
                DebugLog.Log("GPS> Loading save file normally");
                result = (GlobalPlayerState)bf.Deserialize(file);
            }
            catch (Exception e)
            {
                // A file that fails to deserialize is replaced by a fresh state in memory. The
                // file itself stays on disk until the next Save overwrites it.
                Debug.LogWarning("Unable to load GlobalPlayerState, creating a new one instead");
                Debug.LogException(e);
                result = new GlobalPlayerState();
            }
            finally
            {
                file.Close();
            }
        }

        // no save file was loaded
        if (!loaded)
        {
            DebugLog.Log("GPS> No current save file found");

            // Without a local save, Android also checks the app's external files directory for a
            // file of the same name. A save found there is read, but Save writes only to the
            // internal path.
            if (Application.platform == RuntimePlatform.Android)
            {
                DebugLog.Log("GPS> Checking for external storage on Android");
                string path;

                using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        path = obj_Activity.Call<AndroidJavaObject>("getApplication")
                            .Call<AndroidJavaObject>("getExternalFilesDir", null)
                             .Call<string>("getAbsolutePath");
                    }
                }

                path += ("/" + SAVE_FILE_NAME);
                DebugLog.Log("GPS> Trying to load file from '{}'", path);

                if (File.Exists(path))
                {
                    FileStream file = File.Open(path, FileMode.Open);
                    try
                    {
                        DebugLog.Log("GPS> Found a save in the external storage");
                        result = (GlobalPlayerState)bf.Deserialize(file);
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("GPS> Unable to load GlobalPlayerState from the external storage, creating a new one instead");
                        Debug.LogException(e);
                        result = new GlobalPlayerState();
                    }
                    finally
                    {
                        file.Close();
                    }
                }
                else
                {
                    DebugLog.Log("GPS> No save found from external storage");
                    result = new GlobalPlayerState();
                }
            }
            else // not Android
            {
                result = new GlobalPlayerState();
            }
        }
        // Armor, Power and Ladder of each owned choppa are clamped to 0 through 5 after loading,
        // so stored values above the current maximums are brought back into range.
        if (result != null && result.choppas != null)
        {
            for (int i = 0; i < result.choppas.Count; i++)
            {
                // a little scumbag patch to upgrade the old choppas to allow better stats
                Choppa c = result.choppas[i];
                c.Armor = (int)Mathf.Clamp(c.Armor, 0, MAX_ARMOR);
                c.Power = (int)Mathf.Clamp(c.Power, 0, MAX_POWER);
                c.Ladder = (int)Mathf.Clamp(c.Ladder, 0, MAX_LADDER);
            }
        }

        return result;
    }

	/// <summary>
	/// On Android, the internal files directory of the current activity is used; elsewhere, Unity's
	/// persistentDataPath. The save file name is appended after a slash.
	/// </summary>
	private static string GetSaveFilePath()
    {
        string result;
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    result = obj_Activity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getAbsolutePath");
                }
            }
        }
        else
        {
            result = Application.persistentDataPath;
        }
            
        return result + "/" + SAVE_FILE_NAME;
    }

    /// <summary>
    /// Grants an exact amount, skipping the coin rate, but it still counts toward the coin stat and
    /// its achievement.
    /// </summary>
    internal void GiveCoins(int amount) {
        AddCoins(amount, false);
    }

    public static void Save()
    {
        // Reading Instance here loads the state first if nothing has been loaded yet.
        Instance.timestamp = System.DateTime.Now.Ticks;
        // tvOS never writes the local file. iPhone calls SaveICloud and then writes the file like
        // the other platforms.
        if (Application.platform == RuntimePlatform.tvOS)
        {
            SaveICloud ();
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SaveICloud ();
            }
            BinaryFormatter bf = new BinaryFormatter();
            string savePath = GetSaveFilePath();

            // File.Create replaces any existing save in full.
            FileStream file = File.Create(savePath);
            bf.Serialize(file, Instance);
            file.Close();
        }
    }

    private static void SaveICloud()
    {
    }

    /// <summary>
    /// Deletes the save file and starts a fresh in-memory state. The file is written again only on
    /// the next Save.
    /// </summary>
    public static void ResetProgress()
    {
        String path = GetSaveFilePath();
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        instance = new GlobalPlayerState();
    }

    internal void OnFinishTutorial() {
        HasPassedTutorial = true;
    }

    /// <summary>
    /// Adds the amount to the spent stat and subtracts it from the balance. The lifetime COINS stat
    /// is left unchanged.
    /// </summary>
    internal void SpendCoins(int amount) {
        StatsUtil.AddInt(StatsUtil.Stat.COINS_SPENT, amount);
        coins = coins - amount;
    }
}
