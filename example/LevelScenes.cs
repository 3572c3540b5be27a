// The scenes of play: the levels "testscene" (oil rig), "desert" and "survival", and "tutorial".
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the play scenes from code. Each lambda passed to Build.Scene runs inside its wrapper, so
/// every root object made through Build.Obj stays inactive until the lambda returns, and only then
/// are the roots that asked to be active switched on.
/// </summary>
public static class LevelScenes {
    public static void Register() {
        Prefabs.RegisterModules();
        // Both oil rig and desert pass generate true. Only Tutorial passes false. The out discard
        // drops the canvas, which only Tutorial goes on to use.
        Build.Scene("testscene", () => { Sea(); Level<OilRigLevelConfig>(LevelConfig.Level.OIL_RIG, true, out _); });
        Build.Scene("desert", () => { Desert(); Level<DesertLevelConfig>(LevelConfig.Level.DESERT, true, out _); });
        Build.Scene("survival", () => {
            Sea();
            Level<SurvivalLevelConfig>(LevelConfig.Level.SURVIVAL, true, out _);
            // stuffToSpawn gets a one-element array holding the missile prefab. Every value is set
            // by field name through Build.Set, so renaming a field on SurvivalSpawner makes this
            // throw MissingMemberException when the scene is built.
            Build.Add<SurvivalSpawner>(Build.Obj("SurvivalSpawner"), "stuffToSpawn", new[] { Prefabs.Missile() }, "delay", 2f,
                "minMaxX", new Vector2(-30f, 30f), "spread", new Vector2(-5f, 5f), "spawnFrequency", 3f);
        });
        // The tutorial has no sea or desert. It builds its own level with generate false inside
        // Tutorial.
        Build.Scene("tutorial", Tutorial);
    }

    // What every level holds: camera, event system, transition, screenshot, the menu canvas, and the
    // level's config with its menu and mission managers.
    static T Level<T>(LevelConfig.Level level, bool generate, out GameObject canvas) where T : LevelConfig {
        // The MainCamera tag is set through Build.Obj, which only assigns a tag when one is given.
        // The camera sits at z -10, ten units back from the z = 0 plane where the other objects of
        // the level are placed.
        GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
        cam.transform.position = new Vector3(0f, 2f, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<FollowPlayer>();
        Build.Obj("EventSystem").AddComponent<EventSystem>();
        Build.Obj("SceneTransition").AddComponent<SceneTransition>();
        // A new 320x180 RenderTexture with a 16-bit depth buffer is created each time a level is
        // built. 320 by 180 is a 16:9 size.
        Build.Add<ShareUtil>(Build.Obj("ShareUtil"), "screenshotRenderTexture", new RenderTexture(320, 180, 16));
        // The canvas comes first: MenuManager looks it up in Awake. The config, MenuManager and
        // MissionManager share one object, as each looks up the others in Awake.
        canvas = Build.Obj("Canvas", null, "MenuCanvas");
        // This one object ends up holding an AudioSource, the config T, MissionManager and
        // MenuManager.
        GameObject levelObject = Build.Obj("Level");
        levelObject.AddComponent<AudioSource>();
        // Build.Add first calls GetComponent<T>, so on this fresh object it always adds a new T.
        // The pairs must alternate name and value. Reflection does no type conversion, so each
        // value's type must match its field exactly; for example, a float field needs 0f, not 0.
        T config = Build.Add<T>(levelObject, "level", level, "generateLevel", generate, "passLevelClips", new[] { Prefabs.Clip(), Prefabs.Clip(), Prefabs.Clip() },
            "chopper", Prefabs.ChopperSpawn(), "raft", Prefabs.Raft(), "levelBoundaryPrefab", Prefabs.Once("LevelBoundary", () => Prefabs.Asset("LevelBoundary")),
            "minWideness", 0f, "maxWideness", 2f, "chopperMinY", -3.5f);
        Build.Add<MissionManager>(levelObject, "coinPrefab", Prefabs.Coins());
        levelObject.AddComponent<MenuManager>();
        // Menus reads config.level, so it must run after Build.Add has set that field.
        Menus(canvas, config);
        return config;
    }

    static void Menus(GameObject canvas, LevelConfig config) {
        // The survival flag is used for two things: adding the stopwatch, and choosing best time
        // over high score in the finished menu.
        bool survival = config.level == LevelConfig.Level.SURVIVAL;
        GameObject hud = Build.Obj("Hud", canvas);
        config.helpText = Build.Text("HelpText", hud);
        // Only in survival, the Stopwatch text is bound to the config's CurrentTime with the plain
        // template "{}".
        if (survival) Build.Add<TextBinder>(Build.Text("Stopwatch", hud).gameObject, "template", "{}", "target", config, "propertyPath", "CurrentTime");
        Build.Text("CoinText", hud).gameObject.AddComponent<CoinTextUpdater>();
        GameObject armor = Build.Obj("ArmorIndicator", hud);
        // Five Image children, Armor0 through Armor4, are made before ArmorIndicator is added to
        // their parent, so they already exist when that component is created.
        for (int i = 0; i < 5; i++) Build.Obj("Armor" + i, armor).AddComponent<Image>();
        Build.Add<ArmorIndicator>(armor, "armorEnabledSprite", Prefabs.Sprite(), "armorDisabledSprite", Prefabs.Sprite());
        GameObject alert = Build.Obj("AltitudeWarning", hud);
        alert.AddComponent<AudioSource>();
        // The warning object gets two AudioSources before AltitudeWarning is added to it.
        alert.AddComponent<AudioSource>();
        Build.Text("WarningText", alert);
        Build.Add<AltitudeWarning>(alert, "blinkRatio", 10f, "warningColor", Color.yellow, "stallingColor", Color.red);
        Build.Button("PauseButton", hud, config.Pause);
        GameObject missions = Build.Obj("MissionProgress", canvas);
        missions.AddComponent<AudioSource>();
        // The two "ui.mission.title" panels have different names, so each name reaches
        // Prefabs.Once on its own. The mission status clip goes to the field named "status".
        Build.Add<MissionProgress>(missions, "missionCompletePanel", MissionPanel("MissionCompletePanel", "ui.mission.complete"),
            "newMissionPanel", MissionPanel("NewMissionPanel", "ui.mission.title"), "missionStatusPanel", MissionPanel("MissionStatusPanel", "ui.mission.title"),
            "complete", Prefabs.Clip(), "status", Prefabs.Clip(), "newMission", Prefabs.Clip());

        // The ContinueMenu dialog is an inactive child of the canvas. Its inner Dialog object is
        // active, so it shows as soon as ContinueMenu is switched on.
        GameObject dialog = Build.Obj("Dialog", Build.Dialog("ContinueMenu", canvas));
        Build.Say("Title", dialog, "ui.continue.title");
        GameObject holder = Build.Obj("ButtonHolder", dialog);
        Build.Button("YesButton", holder, config.ContinueWithCoins);
        Build.Button("NoButton", holder, config.Die);
        GameObject bar = Build.Obj("ContinueTimerBar", dialog);
        bar.AddComponent<Image>();
        // Three sprites are given to the continue timer bar, which is an Image made on the line
        // above.
        Build.Add<ContinueTimerBar>(bar, "timerBarColorSprites", new[] { Prefabs.Sprite(), Prefabs.Sprite(), Prefabs.Sprite() });

        GameObject finished = Build.Dialog("NewFinishedMenu", canvas);
        dialog = Build.Obj("Dialog", finished);
        Build.Say("Title", dialog, "ui.finished.title");
        Build.Say("NewHighScore", dialog, "ui.finished.newhighscore");
        // The RawImage component is on the Screenshot child, not on the object named RawImage.
        Build.Obj("Screenshot", Build.Obj("RawImage", dialog)).AddComponent<RawImage>();
        Build.Text("CoinText", dialog).gameObject.AddComponent<CoinTextUpdater>();
        // With localized true, the template is a text key rather than a literal. In survival,
        // "ui.besttime" is paired with BestTime; in other levels, "ui.highscore" is paired with
        // HighScore.
        Build.Add<TextBinder>(Build.Text("Best", dialog).gameObject, "template", survival ? "ui.besttime" : "ui.highscore", "localized", true,
            "target", config, "propertyPath", survival ? "BestTime" : "HighScore");
        // startOver is kept so its object can be passed to FinishedMenu as playButton.
        Button startOver = Build.Button("StartOverButton", dialog, config.StartOver);
        Build.Button("MainMenuButton", dialog, config.GoToMainMenu);
        Build.Button("SelectChoppaButton", dialog, config.SelectChoppa);
        Button leaderboard = Build.Button("LeaderboardButton", dialog);
        // AddComponent returns the new LeaderboardButton, and its OpenLeaderboard is registered as
        // the click listener in the same expression.
        leaderboard.onClick.AddListener(leaderboard.gameObject.AddComponent<LeaderboardButton>().OpenLeaderboard);
        Button gift = Build.Button("GiftButton", dialog);
        gift.gameObject.AddComponent<AudioSource>();
        Build.Obj("UISparkle", gift.gameObject).AddComponent<ParticleSystem>();
        gift.onClick.AddListener(gift.gameObject.AddComponent<GiftButton>().GiveFreeGift);
        // This resolves to the TimerButton component type, not Build.TimerButton. The gift button
        // gets it directly because it was made with Build.Button.
        Build.Add<TimerButton>(gift.gameObject, "timerId", Timer.FREE_GIFT_COOLDOWN.Id);
        Build.Countdown("GiftTimer", gift.gameObject, Timer.FREE_GIFT_COOLDOWN, "ui.gift.countdown", "ui.gift.ready");
        // FinishedMenu is added last, after startOver exists to fill its playButton field.
        Build.Add<FinishedMenu>(finished, "playButton", startOver.gameObject);

        GameObject pause = Build.Dialog("NewPauseMenu", canvas);
        dialog = Build.Obj("Dialog", pause);
        Build.Say("Title", dialog, "ui.pause.title");
        GameObject buttons = Build.Obj("HorizontalButtons", dialog);
        Build.Button("PlayButton", buttons, config.Resume);
        Build.Button("MainMenuButton", buttons, config.GoToMainMenu);
        Build.Button("TutorialButton", buttons, config.Tutorial);
        // MissionPanelParent is a child of the pause root itself, not of its Dialog. It is the
        // only user of the panel with the reroll button.
        Build.Add<MissionPanelParent>(Build.Obj("MissionPanelParent", pause), "missionPanelPrefab", MissionPanel("MissionPanel", "ui.mission.title", true));

        Overlay("Tutorial", canvas);
        Overlay("TVOSTutorial", canvas);
        // CompleteMenu is an empty, inactive dialog.
        Build.Dialog("CompleteMenu", canvas);

        // With a non-null parent, LeaderboardMenu makes an inactive child of the canvas rather
        // than a prefab.
        LeaderboardMenu menu = MenuScenes.LeaderboardMenu(canvas);
        // FindChild looks up "Dialog", the direct child that LeaderboardMenu created. The Close
        // button is added under it here, because the prefab version built in MenuScenes has no
        // such button.
        Button close = Build.Button("CloseButton", menu.transform.FindChild("Dialog").gameObject);
        // selectedObject is set through Build.Set, which also reaches non-public fields, including
        // those of base classes.
        Build.Set(menu, "selectedObject", close.gameObject);
        close.onClick.AddListener(menu.Close);
    }

    // The tutorial overlay (controls explained) with its Close button.
    static void Overlay(string name, GameObject canvas) {
        GameObject overlay = Build.Dialog(name, canvas);
        Button close = Build.Button("Close", overlay);
        // Build.Add returns the new Tutorial component, and its Close becomes the listener. The
        // button's own object is stored as backButton.
        close.onClick.AddListener(Build.Add<Tutorial>(overlay, "waitUntilLoop", 5f, "backButton", close.gameObject).Close);
    }

    // A mission panel prefab: the mission's text, reward and progress, and a reroll button if asked.
    static GameObject MissionPanel(string name, string title, bool reroll = false) {
        // The lambda captures name, title and reroll, and is handed to Prefabs.Once under the name
        // key.
        return Prefabs.Once(name, () => MissionPanelPrefab(name, title, reroll));
    }

    static GameObject MissionPanelPrefab(string name, string title, bool reroll) {
        GameObject panel = Prefabs.Asset(name);
        MissionPanel missionPanel = panel.AddComponent<MissionPanel>();
        Build.Say("Title", panel, title);
        foreach (string property in new[] { "MissionText", "RewardText", "ProgressText" })
            Build.Add<TextBinder>(Build.Text(property, panel).gameObject, "template", property == "ProgressText" ? "{}%" : "{}", "propertyPath", property);
        if (reroll) {
            // The reroll button is given a null onClick, so Build.Button adds no listener.
            // CloneListener supplies the click instead.
            Button button = Build.TimerButton("RerollButton", panel, null, Timer.MISSION_REROLL_COOLDOWN);
            // CloneListener's fields are assigned by name through Build.Add. RerollMission reaches
            // the panel by SendMessage.
            Build.Add<CloneListener>(button.gameObject, "target", missionPanel, "method", "RerollMission");
            Build.Say("Text", button.gameObject, "ui.mission.reroll");
            Build.Countdown("RerollTimer", panel, Timer.MISSION_REROLL_COOLDOWN);
        }
        return panel;
    }

    // A button of a prefab calls its method on the clone's own target, as a scene's listener does.
    class CloneListener : MonoBehaviour {
        /// <summary>
        /// Both fields start null and are only filled by Build.Add.
        /// </summary>
        public MonoBehaviour target = null;
        public string method = null;
        /// <summary>
        /// GetComponent&lt;Button&gt; needs the Button on this same object, and Build.TimerButton
        /// adds it before CloneListener. The lambda reads target and method when the click happens,
        /// not during Awake.
        /// </summary>
        void Awake() { GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method)); }
    }

    static void Sea() {
        GameObject splash = Prefabs.Once("SeaSplash", () => {
            GameObject s = Prefabs.Asset("SeaSplash");
            s.AddComponent<ParticleSystem>();
            // SeaSplash gets a ParticleSystem before the SeaSplash component and its splash clips
            // are added.
            return Build.Add<SeaSplash>(s, "splashClips", Prefabs.Clips()).gameObject;
        });
        // The tag comes from Constants.TAG_SEA rather than a literal.
        GameObject sea = Build.Obj("Sea", null, Constants.TAG_SEA);
        sea.transform.position = new Vector3(0f, -6f, 0f);
        BoxCollider2D box = sea.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        // The box is centred on the object at y -6 with the default offset, so this trigger spans
        // x from -500 to 500 and y from -8 to -4.
        box.size = new Vector2(1000f, 4f);
        Build.Add<Sea>(sea, "seaSplash", splash);
    }

    // The curved land of the desert, decorated with debris.
    static void Desert() {
        GameObject curve = Prefabs.Once("Curve", () => Prefabs.Asset("Curve").AddComponent<BezierCurve>().gameObject);
        GameObject decorator = Prefabs.Once("Decorator", () => {
            GameObject debris = Prefabs.Asset("Debris");
            debris.AddComponent<Debris>();
            // Debris is the single item in the weighted list. Its weight field is left at its
            // default.
            return Build.Add<WeightedRandomSpawner>(Prefabs.Asset("Decorator"), "prefabs",
                new[] { new WeightedRandomSpawner.ItemWithWeight { item = debris } }).gameObject;
        });
        GameObject land = Build.Obj("DesertLand");
        land.transform.position = new Vector3(0f, -3f, 0f);
        // steps and resolution receive boxed ints, while the other numbers are floats or Vector2s.
        // Each one must match its field's exact type, or FieldInfo.SetValue throws an
        // ArgumentException.
        Build.Add<DesertLand>(land, "length", 300f, "steps", 30, "resolution", 10, "randomYRange", new Vector2(0f, 1f),
            "handleYRange", new Vector2(-0.5f, 0.5f), "handleXRange", new Vector2(1f, 3f), "prefab", curve, "decoratorSpawner", decorator,
            "debrisDensity", 0.05f, "debrisStart", 0.1f, "debrisEnd", 0.9f);
    }

    // The tutorial: a level that is not generated, a spawn point, a person to save on the raft, and
    // the hint areas the player holds.
    static void Tutorial() {
        GameObject canvas;
        // generate false sets generateLevel false. The canvas comes back through out, for the hint
        // areas below.
        OilRigLevelConfig config = Level<OilRigLevelConfig>(LevelConfig.Level.OIL_RIG, false, out canvas);
        // Each area is 640 wide, so a centre at x 320 covers 0 to 640 and a centre at 960 covers
        // 640 to 1280. A y of 180 centres the 360-high box on 0 to 360. Only the first area starts
        // active.
        GameObject first = Hint("HintArea1", canvas, true, 320f), second = Hint("HintArea2", canvas, false, 960f);
        // The after-tutorial hint starts inactive under the canvas, and the config keeps a
        // reference to it.
        config.tutorialHelperAfterTutorial = Build.Obj("HintAfterTutorial", canvas, null, 0, false);
        // The TutorialScene root is made inline, and its SkipTutorial becomes the listener of the
        // localized Skip button.
        Build.Labeled("SkipButton", canvas, Build.Obj("TutorialScene").AddComponent<TutorialScene>().SkipTutorial, "ui.tutorial.skip");
        // Build.Add returns the PlayerSpawn component, so its transform is moved to (0, 2, 0) in
        // the same statement.
        Build.Add<PlayerSpawn>(Build.Obj("PlayerSpawn"), "chopperPrefabs", Prefabs.Choppas()).transform.position = new Vector3(0f, 2f, 0f);
        // Object.Instantiate bypasses Build.Obj, so these clones are not in Build.Scene's list of
        // roots and are not held inactive until the builder finishes.
        Object.Instantiate(Prefabs.Platform(), new Vector3(-6f, -2f, 0f), Quaternion.identity);
        Object.Instantiate(Prefabs.Raft(), new Vector3(4f, -3.5f, 0f), Quaternion.identity);
        GameObject trigger = Build.Obj("HintTrigger");
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        // When the trigger fires, TutorialTrigger is given the second hint to enable and the first
        // to disable.
        Build.Add<TutorialTrigger>(trigger, "enabledObjects", new[] { second }, "disabledObjects", new[] { first });
        GameObject die = Build.Obj("DieZone");
        die.AddComponent<BoxCollider2D>().isTrigger = true;
        // DieZone's BoxCollider2D keeps its default size.
        die.AddComponent<DieZone>();
    }

    // A hint area the player holds: the lower left or right quarter of the 1280x720 screen.
    static GameObject Hint(string name, GameObject canvas, bool active, float x) {
        // The canvas parent is non-null, so Build.Obj does not defer this object. An inactive hint
        // is switched off directly.
        GameObject hint = Build.Obj(name, canvas, null, 0, active);
        hint.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(640f, 360f);
        hint.transform.position = new Vector3(x, 180f, 0f);
        hint.AddComponent<TutorialHelper>();
        return hint;
    }
}
