// Builders for the menu scenes and the assets they use.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Registers the menu scenes and the prefabs they share. Register fills the three static fields
/// before any builder can run, and MainMenuScene reads them later.
/// </summary>
public static class MenuScenes {
    /// <summary>
    /// These are created once in Register, and every main menu build reuses them. boardMenu stays
    /// null if Register has not run.
    /// </summary>
    static GameObject loadingOverlay, promoItem, boardMenu;

    public static void Register() {
        Engine.RegisterAsset("Main", new AudioMixer("Main", "Default"));
        // Prefabs made here have no deferred-roots list, but their children are given a parent, so
        // Build.Obj never defers them anyway.
        loadingOverlay = Build.Prefab("LoadingOverlay");
        Build.Say("LoadingText", loadingOverlay, "ui.loading");
        promoItem = Build.Prefab("CrossPromoItem");
        Build.Obj("RawImage", promoItem).AddComponent<RawImage>();
        Build.Text("Description", promoItem);
        // The label "" is non-null, so GoButton gets an empty child "Text". A null label would
        // give it no text child.
        Build.Button("GoButton", promoItem, null, "");
        // Passing null takes the prefab branch of LeaderboardMenu.
        boardMenu = LeaderboardMenu(null).gameObject;
        Build.Scene("menutest_pc", MainMenuScene);
        Build.Scene("configuremenu_pc", ConfigureScene);
        Build.Scene("creditsmenu_pc", CreditsScene);
        Build.Scene("selectchoppa", SelectChoppaScene);
        Build.Scene("loadingscreen", LoadingScene);
    }

    // A leaderboard menu (title, content, entry prefab): a prefab when parent is null, else an
    // inactive child of parent.
    public static LeaderboardMenu LeaderboardMenu(GameObject parent) {
        // When a parent is given, the menu is built inactive under it and is not added to
        // Build.Scene's deferred roots.
        GameObject menu = parent == null ? Build.Prefab("LeaderboardMenu") : Build.Obj("LeaderboardMenu", parent, null, 0, false);
        GameObject dialog = Build.Obj("Dialog", menu);
        Build.Text("LeaderboardTitle", dialog);
        GameObject content = Build.Obj("LeaderboardContent", dialog);
        // A new LeaderboardEntry asset is made on every call: once from Register, and again in
        // every level build through LevelScenes.Menus.
        GameObject entry = Build.Prefab("LeaderboardEntry");
        foreach (string n in new[] { "Rank", "Name", "Score" }) Build.Text(n, entry);
        // The loading text is a child of the content object, made by Say with "ui.loading".
        Build.Add<LeaderboardContent>(content, "loadingText", Build.Say("LoadingText", content, "ui.loading").gameObject,
            "leaderboardEntryPrefab", entry, "currentPlayerTextColor", Color.yellow);
        // The menu component is added last, after its Dialog, title and content children exist.
        return Build.Add<LeaderboardMenu>(menu, "leaderboardTitleLocalizedKey", "ui.leaderboard.title");
    }

    // Camera, event system and scene transition, which every menu has, and the canvas.
    static GameObject Basics() {
        // Unlike the level camera, this one keeps its default position and has no FollowPlayer.
        Build.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        Build.Obj("EventSystem").AddComponent<EventSystem>();
        Build.Obj("SceneTransition").AddComponent<SceneTransition>();
        // The menu canvas is untagged, while the level canvas carries the "MenuCanvas" tag.
        return Build.Obj("Canvas");
    }

    // A text showing a property of the target; the template is a text key when localized.
    static Text Bind(string name, GameObject parent, MonoBehaviour target, string path, string template = "{}", bool localized = false) {
        Text t = Build.Text(name, parent);
        Build.Add<TextBinder>(t.gameObject, "target", target, "propertyPath", path, "template", template, "localized", localized);
        return t;
    }

    static void MainMenuScene() {
        GameObject canvas = Basics();
        GameObject music = Build.Obj("MusicPlayer");
        // The same clip is both the AudioSource's clip and MusicPlayer's menuMusic.
        AudioClip menuClip = Prefabs.Clip();
        Build.Add<AudioSource>(music, "clip", menuClip);
        Build.Add<MusicPlayer>(music, "menuMusic", menuClip,
            "menuMusicChristmas", Prefabs.Clip(), "gameMusic", Prefabs.Clip(), "desertGameMusic", Prefabs.Clip(), "survivalMusic", Prefabs.Clip());
        // The Christmas child of the music player has DisableByDateRange with type CHRISTMAS.
        Build.Add<DisableByDateRange>(Build.Obj("Christmas", music), "type", DisableByDateRange.Type.CHRISTMAS);
        Build.Add<IAPUtil>(Build.Obj("IAPUtil"), "loadingOverlayPrefab", loadingOverlay);
        // IAPUtil and SteamIAPUtil share the one LoadingOverlay prefab.
        Build.Add<SteamIAPUtil>(Build.Obj("SteamIAPUtil"), "loadingOverlayPrefab", loadingOverlay);

        // MainMenu sits on the canvas. Its public fields are assigned directly rather than through
        // Build.Set.
        MainMenu menu = canvas.AddComponent<MainMenu>();
        GameObject promo = Build.Dialog("CrossPromo", canvas);
        GameObject board = Build.Dialog("LeaderboardParent", canvas);
        GameObject exit = Build.Dialog("ExitDialog", canvas);
        Build.Say("Question", exit, "ui.exit.question");
        menu.exitDialog = exit;
        menu.crosspromoDialog = promo;

        GameObject holder = Build.Obj("Buttons", canvas);
        CrossPromo cp = promo.AddComponent<CrossPromo>();
        LeaderboardParent lp = board.AddComponent<LeaderboardParent>();
        // Order matters here: the list has eleven buttons at indices 0 to 10. Index 9 is
        // CrossPromoButton and index 10 is ExitButton; both indices are used below.
        var buttons = new List<Button> {
            Build.Labeled("PlayButton", holder, menu.SelectChoppa, "ui.menu.play"),
            Build.Labeled("LeaderboardButton", holder, lp.Open, "ui.menu.leaderboard"),
            Build.Button("SocialLeaderboardButton", holder, menu.ShowLeaderboardUI),
            Build.Labeled("AchievementsButton", holder, menu.ShowAchievementUI, "ui.menu.achievements"),
            Build.Labeled("SettingsButton", holder, menu.ShowConfigureScene, "ui.menu.settings"),
            Build.Button("TwitterButton", holder, menu.ShowTwitter),
            Build.Button("FacebookButton", holder, menu.ShowFacebook),
            Build.Button("WebButton", holder, menu.ShowWeb),
            Build.Button("ReplaysButton", holder, menu.ShowReplays),
            Build.Labeled("CrossPromoButton", holder, cp.OpenCrossPromo, "ui.crosspromo.title"),
            Build.Labeled("ExitButton", holder, menu.OpenExitDialog, "ui.menu.exit"),
        };

        Build.Labeled("BackButton", promo, menu.CloseCrossPromoDialog, "ui.close");
        Build.Say("Loading", promo, "ui.loading");
        // CrossPromoItems is created empty under the cross promo dialog.
        Build.Obj("CrossPromoItems", promo);
        cp.crossPromoItemPrefab = promoItem;
        // ToArray takes a copy, so buttons added to the list later would not reach CrossPromo.
        cp.buttonsToBeDisabled = buttons.ToArray();
        // buttons[9] is CrossPromoButton. Inserting a button earlier in the list would shift this
        // reference.
        cp.buttonToBeSelectedAfterClosing = buttons[9];

        GameObject boardDialog = Build.Obj("Dialog", board);
        GameObject header = Build.Obj("HeaderButtonHolder", boardDialog);
        // Each header button calls its own LeaderboardParent method for a level: oil rig, desert
        // or survival.
        Build.Button("OilRigButton", header, lp.LoadOilRig);
        Build.Button("DesertButton", header, lp.LoadDesert);
        Build.Button("SurvivalButton", header, lp.LoadSurvival);
        Build.Labeled("CloseLeaderboardButton", boardDialog, lp.Close, "ui.close");
        // This is the leaderboard prefab that Register built with LeaderboardMenu(null).
        lp.leaderboardMenuPrefab = boardMenu;

        ExitDialog ed = exit.AddComponent<ExitDialog>();
        // The OK button's object is stored as okButton, and its click calls menu.Quit.
        ed.okButton = Build.Labeled("OkButton", exit, menu.Quit, "ui.ok").gameObject;
        Build.Labeled("CancelButton", exit, menu.CloseExitDialog, "ui.cancel");
        ed.buttonsToBeDisabled = buttons.ToArray();
        // buttons[10] is ExitButton, the last entry in the list.
        ed.buttonToBeSelectedAfterClosing = buttons[10];
    }

    static void ConfigureScene() {
        GameObject canvas = Basics();
        ConfigureMenu cm = canvas.AddComponent<ConfigureMenu>();
        // The "" label gives the sound and music buttons empty child Texts. The on and off keys
        // are set on ConfigureMenu a few lines below.
        cm.soundButton = Build.Button("SoundButton", canvas, cm.ToggleMute, "").gameObject;
        cm.musicButton = Build.Button("MusicButton", canvas, cm.ToggleMusic, "").gameObject;
        cm.creditsButton = Build.Labeled("CreditsButton", canvas, cm.ShowCredits, "ui.menu.credits").gameObject;
        cm.backButton = Build.Labeled("BackButton", canvas, cm.ShowMainMenu, "ui.menu.back").gameObject;
        Build.Labeled("RestorePurchasesButton", canvas, cm.RestorePurchases, "ui.menu.restorepurchases");
        cm.soundOnLocalizedKey = "ui.sound.on";
        cm.soundOffLocalizedKey = "ui.sound.off";
        cm.musicOnLocalizedKey = "ui.music.on";
        cm.musicOffLocalizedKey = "ui.music.off";
    }

    static void CreditsScene() {
        GameObject canvas = Basics();
        CreditsMenu cm = canvas.AddComponent<CreditsMenu>();
        Build.Say("Credits", canvas, "ui.menu.credits");
        // The back button's object is stored in backButton, and the button calls
        // BackToGonfigureMenu.
        cm.backButton = Build.Labeled("BackButton", canvas, cm.BackToGonfigureMenu, "ui.menu.back").gameObject;
    }

    static void LoadingScene() {
        GameObject canvas = Basics();
        Build.Say("Loading", canvas, "ui.loading");
        Build.Text("Hint", canvas).gameObject.AddComponent<Hints>();
        // "tutorial" matches the scene name that LevelScenes.Register passes to Build.Scene.
        canvas.AddComponent<LoadingScreen>().tutorialScene = "tutorial";
    }

    static void SelectChoppaScene() {
        GameObject canvas = Basics();
        GameObject scObj = Build.Obj("SelectChoppa");
        SelectChoppa sc = scObj.AddComponent<SelectChoppa>();
        Build.Add<DisableByDateRange>(Build.Obj("Christmas", scObj), "type", DisableByDateRange.Type.CHRISTMAS);
        sc.errorClip = Prefabs.Clip();
        sc.purchaseClip = Prefabs.Clip();
        // Chained assignment gives the ladder, armor and engine add fields one shared clip. The
        // next line does the same for the remove fields.
        sc.ladderAdd = sc.armorAdd = sc.engineAdd = Prefabs.Clip();
        sc.ladderRemove = sc.armorRemove = sc.engineRemove = Prefabs.Clip();
        // This PlayerSpawn has stationary set true. The tutorial's spawn leaves that field unset.
        Build.Add<PlayerSpawn>(Build.Obj("PlayerSpawn"), "chopperPrefabs", Prefabs.Choppas(), "stationary", true);

        GameObject ui = Build.Obj("UIParent", canvas);
        GameObject coinDialog = Build.Dialog("CoinDoublerDialog", canvas);
        GameObject offer = Build.Dialog("OfferCoinsDialog", canvas);
        GameObject levels = Build.Dialog("LevelSelectDialog", canvas);
        GameObject discount = Build.Dialog("DiscountOfferDialog", canvas);
        CoinDoubler cd = Build.Obj("CoinDoubler").AddComponent<CoinDoubler>();
        cd.dialog = coinDialog;

        // own starts with six buttons, indices 0 to 5. Two purchase buttons and two per upgrade
        // row are appended later, giving 6 + 2 + 3 × 2 = 14 buttons by the time ToArray runs.
        var own = new List<Button> {
            Build.Labeled("StartButton", ui, sc.LevelSelect, "ui.choppa.select"),
            Build.Button("NextButton", ui, sc.NextChoppa),
            Build.Button("PreviousButton", ui, sc.PreviousChoppa),
            Build.Labeled("MainMenuButton", ui, sc.MainMenu, "ui.menu.mainmenu"),
            Build.Button("GetCoinsButton", ui, () => offer.SetActive(true)),
            Build.TimerButton("CoinDoublerButton", ui, cd.OpenDialog, Timer.COIN_DOUBLER_AD_COOLDOWN),
        };
        // own[5] is CoinDoublerButton. Its countdown uses the same cooldown timer as the button.
        Build.Countdown("CoinDoublerCooldown", own[5].gameObject, Timer.COIN_DOUBLER_AD_COOLDOWN);
        // The indicator starts inactive and is handed to CoinDoublerActivator on the UIParent.
        GameObject indicator = Build.Obj("CoinDoublerIndicator", ui, null, 0, false);
        Build.Countdown("CoinDoublerTime", indicator, Timer.COIN_DOUBLER_AD, "ui.coindoubler.countdown");
        Build.Add<CoinDoublerActivator>(ui, "coinDoublerIndicator", indicator);
        Build.Text("CoinText", ui).gameObject.AddComponent<CoinTextUpdater>();
        Bind("ChoppaName", ui, sc, "DisplayedChoppa.Name");
        Bind("ChoppaInfo", ui, sc, "DisplayedChoppa.Info");
        // The rank template is the localized key "ui.rank". RequiredRank is added to the same text
        // object.
        Bind("RequiredRank", ui, sc, "DisplayedChoppa.MinRank", "ui.rank", true).gameObject.AddComponent<RequiredRank>();
        Build.Add<RankText>(Build.Text("RankText", ui).gameObject, "rankUpParticle", Prefabs.Effect());
        GameObject progress = Build.Obj("RankProgress", ui);
        // Current is an Image and New is a RawImage. RankProgress receives the components, not the
        // objects.
        Build.Add<RankProgress>(progress, "currentProgress", Build.Obj("Current", progress).AddComponent<Image>(),
            "newProgress", Build.Obj("New", progress).AddComponent<RawImage>());
        GameObject debug = Build.Obj("DebugButtons", ui);
        DebugButtons db = debug.AddComponent<DebugButtons>();
        Build.Button("ResetProgressButton", debug, db.ResetProgress);
        Build.Button("DebugCoinsButton", debug, db.Coins);

        GameObject upgrades = Build.Obj("Upgrades", ui);
        GameObject info = Build.Obj("PurchaseInfo", upgrades);
        own.Add(Build.Labeled("PurchaseWithCoins", info, sc.PurchaseChoppa, "ui.choppa.buy"));
        own.Add(Build.Button("PurchaseAsIAP", info, sc.PurchaseAsIAP));
        Bind("Price", info, sc, "DisplayedChoppa.Cost", "ui.coins", true);
        Bind("StorePrice", info, sc, "DisplayedChoppa.LocalizedPriceString");
        GameObject modules = Build.Obj("Modules", upgrades);
        // Both DisableByProperty components watch DisplayedChoppa.Unlocked. They differ only in
        // the object they act on (info or modules) and in the not flag.
        Build.Add<DisableByProperty>(upgrades, "target", sc, "propertyPath", "DisplayedChoppa.Unlocked", "disabledObject", info, "not", true);
        Build.Add<DisableByProperty>(ui, "target", sc, "propertyPath", "DisplayedChoppa.Unlocked", "disabledObject", modules, "not", false);
        // selectChoppa must be set before the Upgrade calls below, because Upgrade reads
        // selector.selectChoppa for its bindings.
        UpgradeSelector selector = Build.Obj("UpgradeSelector").AddComponent<UpgradeSelector>();
        selector.selectChoppa = sc;
        // indicators gets one entry per row, in the order ARMOR, POWER, LADDER, each being the
        // indicator object that Upgrade returns.
        selector.indicators = new[] {
            Upgrade(modules, selector, UpgradeSelector.UpgradeType.ARMOR, "Armor", "Armor", sc.AddArmor, sc.SubtractArmor, own),
            Upgrade(modules, selector, UpgradeSelector.UpgradeType.POWER, "Engine", "Power", sc.AddEngine, sc.SubtractEngine, own),
            Upgrade(modules, selector, UpgradeSelector.UpgradeType.LADDER, "Ladder", "Ladder", sc.AddLadder, sc.SubtractLadder, own),
        };
        // This array copy holds all 14 buttons. The dialogs below take their own copies of the
        // same list.
        sc.dialogOwnButtons = own.ToArray();

        // The coin doubler dialog; its button plays the ad and is then given the ad's reward.
        CoinDoublerDialog cdd = coinDialog.AddComponent<CoinDoublerDialog>();
        cdd.buttonsToBeDisabled = own.ToArray();
        GameObject cdBox = Build.Obj("Dialog", coinDialog);
        Build.Say("Title", cdBox, "ui.coindoubler.title");
        Button activate = Build.TimerButton("ActivateCoinDoubler", cdBox, cd.ActivateCoinDoubler, Timer.COIN_DOUBLER_AD_COOLDOWN);
        // The activate button gets two listeners: ActivateCoinDoubler from Build.TimerButton, then
        // this lambda calling DoActivate(true).
        activate.onClick.AddListener(() => cd.DoActivate(true));
        Build.Button("CloseCoinDoublerButton", cdBox, cd.OpenDialog);

        OfferCoinsDialog ocd = offer.AddComponent<OfferCoinsDialog>();
        GameObject offerBox = Build.Obj("Dialog", offer);
        Build.Say("Title", offerBox, "ui.coinoffer.title");
        Button ads = Build.TimerButton("Ads", offerBox, ocd.CoinsWithAd, Timer.STORE_COIN_REWARD_COOLDOWN);
        // As with the coin doubler, the cooldown timer button keeps CoinsWithAd as its listener
        // and also calls GiveCoinsForAd(true).
        ads.onClick.AddListener(() => sc.GiveCoinsForAd(true));
        // Build.Add looks for an existing AudioSource before adding one, and then sets its clip.
        Build.Add<AudioSource>(ads.gameObject, "clip", Prefabs.Clip());
        ads.gameObject.AddComponent<CoinsWithAddButton>();
        Build.Countdown("CoinRewardCooldown", offerBox, Timer.STORE_COIN_REWARD_COOLDOWN);
        Build.Button("CloseOfferButton", offerBox, ocd.CloseDialog);

        // The level select dialog and its desert discount offer.
        Build.Add<AudioSource>(levels, "clip", Prefabs.Clip());
        SelectLevelDialog sld = levels.AddComponent<SelectLevelDialog>();
        LevelUnlockDiscountOfferDialog lud = discount.AddComponent<LevelUnlockDiscountOfferDialog>();
        sc.levelSelectDialog = levels;
        Build.Say("Title", levels, "ui.level.select");
        GameObject dialogs = Build.Obj("Dialogs", levels);
        // The locked dialog starts active and the unlocked one inactive. SelectLevelDialog
        // receives both below.
        GameObject locked = Build.Obj("DesertLockedDialog", dialogs);
        GameObject unlocked = Build.Obj("DesertUnlockedDialog", dialogs, null, 0, false);
        // Six buttons go in this array: the three level play buttons, unlock, the offer button,
        // and close.
        var levelButtons = new[] {
            Build.Labeled("PlayButton", Build.Obj("OilRigDialog", dialogs), sld.FlyOilRig, "ui.level.fly"),
            Build.Button("UnlockDesertButton", locked, sld.UnlockDesert),
            Build.Button("DesertOfferButton", locked, () => discount.SetActive(true)),
            Build.Button("PlayDesertButton", unlocked, sld.FlyDesert),
            Build.Button("PlaySurvivalButton", Build.Obj("SurvivalDialog", dialogs), sld.FlySurvival),
            Build.Button("CloseLevelSelectButton", levels, sld.CloseDialog),
        };
        // The desert price text is bound to DesertLevelCost with the localized "ui.coins"
        // template.
        Bind("DesertCost", locked, sc, "DesertLevelCost", "ui.coins", true);
        sld.videoOfferDialog = discount;
        sld.desertLockedDialog = locked;
        sld.desertUnlockedDialog = unlocked;
        sld.buttonsToBeDisabled = own.ToArray();
        sld.dialogOwnButtons = levelButtons;

        GameObject discountBox = Build.Obj("Dialog", discount);
        Button watch = Build.Button("Ads", discountBox, lud.WatchDiscountVideo);
        // The watch button calls WatchDiscountVideo, then DiscountDesertWithAd(true).
        watch.onClick.AddListener(() => sc.DiscountDesertWithAd(true));
        lud.selectLevelDialog = sld;
        // While the discount dialog is open, the level select buttons are the ones it turns off.
        lud.buttonsToBeDisabled = levelButtons;
        lud.dialogOwnButtons = new[] {
            watch,
            Build.Button("PurchaseDesertButton", discountBox, lud.Purchase),
            Build.Button("CloseDiscountButton", discountBox, lud.CloseDialog),
        };
    }

    // One upgrade row: hovering selects it; its indicator and buttons show while it is selected.
    static GameObject Upgrade(GameObject parent, UpgradeSelector selector, UpgradeSelector.UpgradeType type, string label, string prop,
            UnityEngine.Events.UnityAction add, UnityEngine.Events.UnityAction subtract, List<Button> own) {
        // The row object is named by label, such as "Armor", "Engine" or "Ladder".
        GameObject row = Build.Obj(label, parent);
        Build.Add<UpgradeHoverSelector>(row, "upgradeSelector", selector, "type", type);
        GameObject indicator = Build.Obj(label + "Indicator", row);
        SelectChoppa sc = selector.selectChoppa;
        // The title key is lower-cased from the label, so "Engine" gives "ui.upgrade.engine".
        Build.Say(label + "Title", row, "ui.upgrade." + label.ToLower());
        // The level path uses prop, not label: for the engine row that is "DisplayedChoppa.Power",
        // shown as "3/5" when the value is 3.
        Bind(label + "Level", row, sc, "DisplayedChoppa." + prop, "{}/5");
        // The cost path uses label, so the engine row binds "EngineUpgradeCost".
        Bind(label + "Cost", row, sc, label + "UpgradeCost");
        Button plus = Build.Button("Add" + label, row, add, "");
        // For the engine row, the two paths are "DisplayedChoppa.Power" and
        // "DisplayedChoppa.UnlockedPower".
        Build.Add<PurchaseButton>(plus.gameObject, "target", sc, "currentValuePath", "DisplayedChoppa." + prop,
            "unlockedValuePath", "DisplayedChoppa.Unlocked" + prop);
        own.Add(plus);
        // The plus button goes into own before the subtract button, two entries per row.
        own.Add(Build.Button("Subtract" + label, row, subtract));
        return indicator;
    }
}
