/*
 * Runs the helicopter selection screen. It builds the browsable list from the full catalog,
 * swapping in the player's owned copies, and cycles through it while spawning a preview. It buys
 * choppas, upgrades and the desert level with coins, grants ad rewards, and maps keyboard and
 * controller input to these actions. DisplayedChoppa is the one shown, and index must point at it
 * inside Choppas. The Choppa property is the saved selection, which the upgrade methods change and
 * ActivateChoppa updates only for unlocked choppas. Each change to player state is followed by
 * GlobalPlayerState.Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CydeVik.Log;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectChoppa : MonoBehaviour
{

	/// <summary>
	/// MAX_POWER is also the cap that the cost-label helper checks for armor and ladder. All three
	/// caps are 5, so the results match.
	/// </summary>
	private const int MAX_POWER = 5;
	private const int MAX_ARMOR = 5;
	private const int MAX_LADDER = 5;

	public UnityEngine.UI.Button[] dialogOwnButtons;

	/// <summary>
	/// This is the position of DisplayedChoppa in Choppas. NextChoppa and PreviousChoppa wrap it
	/// around both ends.
	/// </summary>
	int index;

    /// <summary>
    /// It is static, so the chosen level name outlives this scene's objects when Fly switches
    /// scenes.
    /// </summary>
    public static string loadedLevel;

	private AudioSource audioSource;
    public AudioClip errorClip;
    public AudioClip purchaseClip;
    public AudioClip ladderAdd;
    public AudioClip ladderRemove;
    public AudioClip armorAdd;
    public AudioClip armorRemove;
    public AudioClip engineAdd;
    public AudioClip engineRemove;

    public GameObject levelSelectDialog;
    private GameObject playButton;
    private GameObject purchaseWithCoinsButton;

    /// <summary>
    /// DesertWithAd stores this callback, and DiscountDesertWithAd invokes it once the ad has
    /// finished.
    /// </summary>
    private Action desertWithAdCallback;

	public Choppa DisplayedChoppa { get; set; }

	public Choppa[] Choppas { get; private set; }

    void Awake()
    {
        // These fixed paths under "Canvas" must match the scene hierarchy. A missing child makes
        // FindChild return null, and reading .gameObject on it throws.
        playButton = GameObject.Find("Canvas").transform.FindChild("UIParent/StartButton").gameObject;
        purchaseWithCoinsButton = GameObject.Find("Canvas").transform.FindChild("UIParent/Upgrades/PurchaseInfo/PurchaseWithCoins").gameObject;
    }

   private IEnumerator SelectButtonLater(GameObject button)
    {
        // Waits one frame. Clearing the selection first makes the EventSystem select the button
        // again even if it was already selected.
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(button);
    }

    public void HighlightPlayButton()
    {
        if (PlatformUtil.IsControllerSupportedPlatform())
        {
            StartCoroutine(SelectButtonLater(playButton));
        }
    }

    public void OnGainUIFoxus()
    {
        // Points the static fields of OfferCoinsDialog at this screen. That dialog can then
        // disable these buttons and hand focus back through HighlightPlayButton.
        OfferCoinsDialog.buttonsToBeDisabled = dialogOwnButtons;
        OfferCoinsDialog.callback = HighlightPlayButton;
    }

    private void OnEnable()
    {
        OnGainUIFoxus();
        HighlightPlayButton();
    }

    void Start()
    {

        LanguageInitializer.Init();

        GlobalPlayerState globalPlayerState = GlobalPlayerState.Instance;
        // DisplayedChoppa must be set before UpdateChopperList, which locates index by its Id.
        DisplayedChoppa = globalPlayerState.SelectedChoppa;

        UpdateChopperList(globalPlayerState);

        MusicPlayer.Instance.StartMenuMusic();

        audioSource = gameObject.AddComponent<AudioSource>();
        AudioMixer mixer = Resources.Load("Main") as AudioMixer;
        // Sends this screen's sounds through the first group matching "Default" in the "Main"
        // mixer loaded from Resources.
        audioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("Default")[0];

        UnityEngine.Analytics.Analytics.CustomEvent("selectChoppaScreen", new Dictionary<string, object>());

        levelSelectDialog.SetActive(false);
    }

	private static bool IsNotLockedSantaSled(Choppa choppa)
	{
		// Keeps every non-Santa choppa, and keeps the Santa sled only once it is unlocked.
		return choppa.GetType() != typeof (SantaSledChoppa) || choppa.Unlocked;
	}

	/// <summary>
	/// For each catalog entry it substitutes the player's owned instance with the same Id, so
	/// purchases and upgrades show. If several match, the last one wins. Outside the active date
	/// range, locked Santa sleds are dropped and index is recomputed. In that case FindIndex
	/// returns -1 when DisplayedChoppa is no longer in the list.
	/// </summary>
	public void UpdateChopperList(GlobalPlayerState gps)
	{
		Choppas = new Choppa[GlobalPlayerState.ALL_CHOPPAS.Length];
		for (int i = 0; i < GlobalPlayerState.ALL_CHOPPAS.Length; i++)
		{
			Choppa choppa = GlobalPlayerState.ALL_CHOPPAS[i];
			for (int j = 0; j < gps.Choppas.Count; j++)
			{
				Choppa c = gps.Choppas[j];
				if (c.Id == choppa.Id)
				{
					DebugLog.Log("substituting player choppa");
					choppa = c;
				}
			}

			Choppas[i] = choppa;

			if(choppa.Id == DisplayedChoppa.Id){
				index = i;
			}
		}

		DisableByDateRange dateRange = GetComponentInChildren<DisableByDateRange>();
		if (dateRange == null || !dateRange.IsDateRangeActive()) {
			Choppas = Array.FindAll(Choppas, IsNotLockedSantaSled);
			index = Array.FindIndex(Choppas, c => c.Id == DisplayedChoppa.Id);
		}
	}

	public void SpawnPlayer() {
		FindObjectOfType<PlayerSpawn> ().SpawnPlayer (DisplayedChoppa);
	}

	public void NextChoppa() {
        if (levelSelectDialog.activeSelf) {
            return;
        }

		// With 4 choppas, moving past index 3 wraps to 0.
		if(index < Choppas.Length - 1){
			index++;
		} else {
			index = 0;
		}


		DisplayedChoppa = Choppas[index];

		// The preview is spawned for every choppa, locked or not. Only ActivateChoppa decides
		// whether the selection is saved.
		SpawnPlayer ();

		ActivateChoppa ();
	}

	public void PreviousChoppa() {
        if (levelSelectDialog.activeSelf) {
            return;
        }

        if (index > 0){
			index--;
		} else {
			// Moving back from index 0 wraps to the last entry.
			index = Choppas.Length -1 ;
		}

		DisplayedChoppa = Choppas[index];

		SpawnPlayer ();

		ActivateChoppa ();
	}

	public void ActivateChoppa() {
		// A locked choppa is only displayed, so the saved selection stays on the last unlocked
		// one.
		if(DisplayedChoppa.Unlocked) {
			GlobalPlayerState.Instance.SelectedChoppa = DisplayedChoppa;
			GlobalPlayerState.Save ();
            CheckForChopperAchievements(DisplayedChoppa);
            CheckForMaxedOutBaby();
		}
	}

	public void UnlockChoppa() {

		DebugLog.Log ("unlock");

	}

	public void LevelSelect() {
		levelSelectDialog.SetActive(true);
	}

	/// <summary>
	/// Stores the level name in the static field, starts the transition to "loadingscreen" and
	/// resets the level number to 1.
	/// </summary>
	public void Fly(string levelName) {
        MusicPlayer.Instance.StopMusic();
        loadedLevel = levelName;
        SceneTransition sceneTransition = FindObjectOfType<SceneTransition>();
		sceneTransition.initialize ("loadingscreen");
		LevelConfig.levelNumber = 1;
	}

	public void MainMenu() {
		Application.LoadLevel ("menutest_pc");
	}

	/// <summary>
	/// This returns the saved selection, not DisplayedChoppa. Upgrades apply to it, while costs
	/// read DisplayedChoppa.
	/// </summary>
	public Choppa Choppa
	{
		get
		{
			return GlobalPlayerState.Instance.SelectedChoppa;
		}
	}

	/// <summary>
	/// Returns the new level and reports any purchase through the ref unlocked value. At max,
	/// current comes back unchanged. Below unlocked, the next step is free because it was bought
	/// before. At unlocked, the step costs coins, and without enough coins it returns current
	/// unchanged. Example: current 2, unlocked 2 and ratio 1 cost 15, and paying raises both to 3.
	/// Callers detect a change by comparing the result with the old level.
	/// </summary>
	private int Add(string upgradeName, int current, ref int unlocked, int max)
	{
		if (current >= max)
		{
			return current;
		}

		if (current >= unlocked)
		{
			int cost = GetUpgradeCost(current);

			if (GlobalPlayerState.Instance.coins >= cost)
			{
				SubtractCoins(cost);
				unlocked++;
				current++;
				audioSource.PlayOneShot(purchaseClip);
				UnityEngine.Analytics.Analytics.CustomEvent("buyUpgrade", new Dictionary<string, object>()
             { { "upgrade" , upgradeName }, {"level", current}, {"cost", cost}});
			}
			else
			{
				NotEnoughDough();
			}
		} else {
			current++;
		}
		
		return current;
	}

	public int GetUpgradeCost(int current)
	{
		// The cost is Math.Round((current + 1) × 5 × ratio), and Math.Round rounds halves to even.
		// With current 1 and ratio 1.25, 12.5 becomes 12.
		return (int) Math.Round((current + 1) * 5 * DisplayedChoppa.GetUpgradeRatio());
	}

	private string GetUpgradeCost(int current, int unlocked)
	{
		// The label is empty when the next level is already paid for (current < unlocked) or when
		// everything is bought.
		if (current < unlocked || unlocked == MAX_POWER)
		{
			return string.Empty;
		}
		else
		{
			return GetUpgradeCost(current).ToString();
		}
	}



	private static void SubtractCoins(int cost)
	{
		GlobalPlayerState.Instance.SpendCoins(cost);
		// The coin text is refreshed after each spend. OnResetProgress calls this with 0 only for
		// the refresh.
		FindObjectOfType<CoinTextUpdater>().UpdateCoinText();
	}

	private void NotEnoughDough(){
		FindObjectOfType<CoinTextUpdater>().FlashRed();
		audioSource.PlayOneShot(errorClip);
	}

	/// <summary>
	/// The level never drops below 0. Unlocked levels are not touched, so raising the level again
	/// is free.
	/// </summary>
	private int Subtract(int current)
	{
		if (current > 0)
		{
			current--;
		}
		
		return current;
	}

	private void PostAdd(){
		CheckForMaxedOutBaby ();
	}

	private void CheckForMaxedOutBaby() 
	{
		Choppa choppa = DisplayedChoppa;
		// This checks against the GlobalPlayerState maxima, not this class's MAX_* constants.
		if(choppa.Armor == GlobalPlayerState.MAX_ARMOR && choppa.Power == GlobalPlayerState.MAX_POWER && choppa.Ladder == GlobalPlayerState.MAX_LADDER) {
			AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.MAXED_OUT_BABY);
		}
	}
		


	public void AddEngine()
	{
			// Unlocked is copied so Add can raise it through ref. Both values are written back
			// only if the level changed.
			int unlockedEngine = Choppa.UnlockedPower;
			int addedPower = Add("power", Choppa.Power, ref unlockedEngine, MAX_POWER);
			if (addedPower != Choppa.Power) {
				audioSource.PlayOneShot(engineAdd);
                Choppa.Power = addedPower;
                Choppa.UnlockedPower = unlockedEngine;
				GlobalPlayerState.Save ();
				PostAdd();
			}
	}

	public void SubtractEngine()
	{
			int subtractedPower = Subtract(Choppa.Power);
			if (subtractedPower != Choppa.Power) {
                Choppa.Power = subtractedPower;
				audioSource.PlayOneShot(engineRemove);
				GlobalPlayerState.Save ();
			}
	}

	public void AddArmor()
	{
			int unlockedArmor = Choppa.UnlockedArmor;
			int add = Add("armor", Choppa.Armor, ref unlockedArmor, MAX_ARMOR);
			if (add != Choppa.Armor) {
				audioSource.PlayOneShot(armorAdd);
				Choppa.Armor = add;
				Choppa.UnlockedArmor = unlockedArmor;
				GlobalPlayerState.Save ();
				PostAdd();
			}
	}

	public void SubtractArmor()
	{
			int newArmor = Subtract(Choppa.Armor);
			if (newArmor != Choppa.Armor) {
                Choppa.Armor = newArmor;
				audioSource.PlayOneShot(armorRemove);
				GlobalPlayerState.Save ();
			}
	}

	public void AddLadder()
	{
			int ladderUnlocked = Choppa.UnlockedLadder;
			int addedLadder = Add("ladder", Choppa.Ladder, ref ladderUnlocked, MAX_LADDER);
			if (Choppa.Ladder != addedLadder) {
                Choppa.Ladder = addedLadder;
                Choppa.UnlockedLadder = ladderUnlocked;
				audioSource.PlayOneShot(ladderAdd);
				// Only ladder changes respawn the preview, because AddEngine and AddArmor do not
				// call SpawnPlayer.
				SpawnPlayer ();
				GlobalPlayerState.Save ();
				PostAdd();
			} 
	}

	public void SubtractLadder()
	{
			int subtraction = Subtract(Choppa.Ladder);
			if (subtraction != Choppa.Ladder) {
				audioSource.PlayOneShot(ladderRemove);
                Choppa.Ladder = subtraction;
				SpawnPlayer ();
				GlobalPlayerState.Save ();
			}
	}

    /// <summary>
    /// Only in the editor does this grant the reward at once. Elsewhere this method does nothing.
    /// </summary>
    internal void CoinsWithAd()
    {
        if(Application.isEditor)
        {
            GiveCoinsForAd(true);
            return;
        }
    }

    public void GiveCoinsForAd(bool adFinished)
    {
        if (adFinished)
        {
            // Grants 20 coins, saves, refreshes the coin text and restarts the
            // STORE_COIN_REWARD_COOLDOWN timer.
            GlobalPlayerState.Instance.GiveCoins(20);
            GlobalPlayerState.Save();
            FindObjectOfType<CoinTextUpdater>().UpdateCoinText();
            UnityEngine.Analytics.Analytics.CustomEvent("watchCoinAd", new Dictionary<string, object>());
            UnityEngine.Analytics.Analytics.CustomEvent(AnalyticsEvents.WATCH_AD, new Dictionary<string, object>());
            Timers.ResetTimer(Timer.STORE_COIN_REWARD_COOLDOWN);
            var buttonWithAdd = FindObjectOfType<CoinsWithAddButton>();
            if (buttonWithAdd != null)
            {
                buttonWithAdd.PlayCoinEffect();
            }
        }
    }

    public void DesertWithAd(Action desertWithAdCallback)
    {
        this.desertWithAdCallback = desertWithAdCallback;

        // In the editor the discount applies at once. Elsewhere only the callback is stored.
        if (Application.isEditor)
        {
            DiscountDesertWithAd(true);
            return;
        }
    }

    public void DiscountDesertWithAd(bool adFinished)
    {
        if(adFinished)
        {
            // The discount replaces DesertCost in saved state. The stored callback must have been
            // set by DesertWithAd, because a null delegate throws NullReferenceException when
            // invoked.
            GlobalPlayerState.Instance.DesertCost = GlobalPlayerState.DISCOUNTED_DESERT_COST;
            GlobalPlayerState.Save();
            UnityEngine.Analytics.Analytics.CustomEvent("watchDiscountAd", new Dictionary<string, object>());
            UnityEngine.Analytics.Analytics.CustomEvent(AnalyticsEvents.WATCH_AD, new Dictionary<string, object>());
            desertWithAdCallback();
        }
    }

    public void PurchaseDesert(Action callback)
    {
        GlobalPlayerState gps = GlobalPlayerState.Instance;
        
        //if desert purchased
        if (gps.GetUnlockedLevels().Contains(LevelConfig.Level.DESERT)) {
            // When the desert is already owned, no coins are taken and the callback is not
            // invoked.
            Debug.LogWarning("Desert already purchased");
            return;
        }
        
        //check dat cost
        if (gps.coins < gps.DesertCost) {
            // When coins are short, the coin text flashes and the error sound plays, and the
            // callback is not invoked.
            NotEnoughDough();
            return;
        }
        
        //subtract coin RIP
        SubtractCoins(gps.DesertCost);
            
        // The level is added and state saved before analytics and before the caller's callback
        // runs.
        gps.GetUnlockedLevels().Add(LevelConfig.Level.DESERT);
        GlobalPlayerState.Save();

        // The reported cost is the current DesertCost, which may be the discounted value.
        UnityEngine.Analytics.Analytics.CustomEvent("buyDesertLevelCoins", new Dictionary<string, object>()
             { { "cost" , gps.DesertCost } });

        callback();
    }


	public void PurchaseChoppa() {
        GlobalPlayerState gps = GlobalPlayerState.Instance;

		if(DisplayedChoppa.Unlocked) {
            Debug.LogWarning("Choppa already purchased");
            return;
        }

        //check dat cost
        if(gps.coins < DisplayedChoppa.Cost) {
			NotEnoughDough();
			return;
		}

		//subtract coin RIP
		SubtractCoins(DisplayedChoppa.Cost);

		// SetAsPurchased replaces DisplayedChoppa with a new instance of the same type, so the
		// analytics that follow read its Name and Cost.
		SetAsPurchased(DisplayedChoppa);

		UnityEngine.Analytics.Analytics.CustomEvent("buyChoppaCoins", new Dictionary<string, object>()
         { { "choppaName" , DisplayedChoppa.Name }, {"cost" , DisplayedChoppa.Cost} });
	}

	public void SetAsPurchased(Choppa choppa){
		GlobalPlayerState gps = GlobalPlayerState.Instance;

		// Creates a fresh instance of the same concrete type, which needs a parameterless
		// constructor. It is marked unlocked, added to the owned list, selected and saved.
		// Rebuilding the list then swaps it in for the catalog entry and sets index.
		Choppa pc = (Choppa)Activator.CreateInstance(choppa.GetType());
		pc.Unlocked = true;

		gps.Choppas.Add (pc);
		gps.SelectedChoppa = pc;
		GlobalPlayerState.Save ();

		DisplayedChoppa = pc;

		UpdateChopperList (gps);

		OnChoppaPurchase (pc);
	}

	public void PurchaseAsIAP(){
		DisplayedChoppa.PurchaseAsIAP ();
	}

	internal void OnChoppaPurchase(Choppa newPlayerChoppa)
	{
		audioSource.PlayOneShot(purchaseClip);
		AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.GET_TO_DA_CHOPPA);
        CheckForChopperAchievements(newPlayerChoppa);
    }

    /// <summary>
    /// Maps the exact runtime type to one achievement, so a subclass does not match its base.
    /// ActivateChoppa also calls this, so it runs on every switch to an unlocked choppa.
    /// </summary>
    private static void CheckForChopperAchievements(Choppa newPlayerChoppa) {
        Type type = newPlayerChoppa.GetType ();

        if(type.Equals(typeof(BasicChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.UPGRADED_RESCUE_GEAR);
        } else if(type.Equals(typeof(ImaginaryChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.ROSES_ARE_RED_FALCON_IS_BLUE);
        } else if(type.Equals(typeof(MilitaryChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.BLACK_RESCUE_OPS);
        } else if(type.Equals(typeof(RedCamoMilitaryChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.RED_RESCUE_OPS);
        } else if(type.Equals(typeof(GoldenBoyChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.LOOK_HOW_SHINY_IT_IS);
        } else if(type.Equals(typeof(CargoChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.HEAVY_LIFTING);
        } else if(type.Equals(typeof(UfoChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.PLAUSIBLE_DENIABILITY);
        } else if(type.Equals(typeof(CargoDesertChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.HEAVY_LIFTING_IN_SAHARA);
        } else if(type.Equals(typeof(BalloonChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.HOT_AIR_HOT_RESCUE);
        } else if(type.Equals(typeof(SantaSledChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.COMING_TO_TOWN);
        } else if(type.Equals(typeof(SteamChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.HANDSOME_MAN);
        } else if(type.Equals(typeof(OriginalChoppa))) {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.VINTAGE_RIDE);
        }
    }

    /// <summary>
    /// Rebuilds the list, refreshes the coin text through a zero spend, rebuilds again, and resets
    /// DisplayedChoppa from the recomputed index.
    /// </summary>
    public void OnResetProgress()
    {
        UpdateChopperList(GlobalPlayerState.Instance);
        SubtractCoins(0);
        UpdateChopperList(GlobalPlayerState.Instance);
        DisplayedChoppa = Choppas[index];
    }

    public string DesertLevelCost
    {
        get { return GlobalPlayerState.Instance.DesertCost.ToString(); }
    }

    void Update()
    {
        // Cancel closes the topmost open layer, in this order: the discount offer, level select,
        // then the coin doubler. With none open it returns to the main menu. Only one action runs
        // per frame. Y buys only a locked choppa, and Start opens level select only for an
        // unlocked one.
        if (Input.GetButtonDown("Cancel") || Input.GetKeyDown(KeyCode.Escape))
        {
            CoinDoubler coinDoubler = FindObjectOfType<CoinDoubler>();
            LevelUnlockDiscountOfferDialog discountOfferDialog = FindObjectOfType<LevelUnlockDiscountOfferDialog>();
            if (discountOfferDialog != null && discountOfferDialog.gameObject.activeSelf)
            {
                discountOfferDialog.CloseDialog();
            }
            else if (levelSelectDialog.activeSelf)
            {
                levelSelectDialog.GetComponent<SelectLevelDialog>().CloseDialog();
            }
            else if (coinDoubler != null && coinDoubler.dialog.activeSelf)
            {
                coinDoubler.dialog.SetActive(false);
            }
            else
            {
                MainMenu();
            }
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetButtonDown("LB"))
        {
            PreviousChoppa();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetButtonDown("RB"))
        {
            NextChoppa();
        }
        else if (Input.GetButtonDown("Y") && !DisplayedChoppa.Unlocked)
        {
            PurchaseChoppa();
        }
        else if (Input.GetButtonDown("Start") && DisplayedChoppa.Unlocked)
        {
            LevelSelect();
        }
    }

    public string ArmorUpgradeCost
    {
        // The three cost labels come from DisplayedChoppa's level and unlocked count for each
        // upgrade kind.
        get { return GetUpgradeCost(DisplayedChoppa.Armor, DisplayedChoppa.UnlockedArmor); }
    }

    public string EngineUpgradeCost
    {
        get { return GetUpgradeCost(DisplayedChoppa.Power, DisplayedChoppa.UnlockedPower); }
    }

    public string LadderUpgradeCost
    {
        get { return GetUpgradeCost(DisplayedChoppa.Ladder, DisplayedChoppa.UnlockedLadder); }
        }
}
