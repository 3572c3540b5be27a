// One short test per feature of the game, driven by the example's typed commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class FeatureTests
{
    [Fact]
    public void StartsAtTheMainMenu()
    {
        Run(() =>
        {
            // Start with no commands only boots the game; the menu music is the Christmas track
            // from December through the sixth of January and the normal one otherwise, following
            // the Christmas helper.
            Start();
            Assert.Equal("menutest_pc", Application.loadedLevelName);
            Assert.Equal("PLAY", Text("PlayButton/Text"));
            MusicPlayer music = The<MusicPlayer>();
            AudioSource source = music.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Same(Christmas ? music.menuMusicChristmas : music.menuMusic, source.clip);
            // The persona name and analytics lines are read from the game's output, which Run
            // captures in Printed.
            Assert.Contains("Steam Friend name: " + SteamFriends.GetPersonaName(), Printed.ToString());
            Assert.Contains("Analytics: menu {}", Printed.ToString());
        });
    }

    [Fact]
    public void OpensLinksAndTheExitDialog()
    {
        Run(() =>
        {
            // Each link click shows up as an "Open URL:" line in the output; the exit button then
            // opens the dialog, which disables the play button and moves selection to OK.
            Start("click TwitterButton", "click FacebookButton", "click WebButton", "click ExitButton");
            foreach (string url in new[] { Constants.CHOPPA_TWITTER, Constants.CHOPPA_FACEBOOK, Constants.CHOPPA_WEB })
                Assert.Contains("Open URL: " + url, Printed.ToString());
            Assert.False(Enabled("PlayButton"));
            Assert.Equal("OkButton", Selected);
            // Cancel must hide the dialog, re-enable the menu and give selection back to the exit
            // button that opened it.
            Do("click CancelButton");
            Assert.False(Active("ExitDialog"));
            Assert.True(Enabled("PlayButton"));
            Assert.Equal("ExitButton", Selected);
        });
    }

    [Fact] // The exit dialog's OK ends the program.
    public void QuitEndsTheProcess()
    {
        // Because OK ends the program, this test starts the built game as a separate process under
        // mono, with a fresh data folder passed through PERSISTENT_DATA_PATH.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe"))
        { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.EnvironmentVariables["PERSISTENT_DATA_PATH"] = dir;
        using (Process game = Process.Start(start))
        {
            // Commands go in as lines on standard input; show comes after OK, and the absence of
            // "scene menutest_pc" in the output is taken to mean that it was never answered.
            game.StandardInput.Write("click ExitButton\nclick OkButton\nshow\n");
            game.StandardInput.Flush();
            string output = game.StandardOutput.ReadToEnd();
            // ReadToEnd returns once the process closes its output, and the game then has up to 30
            // seconds to exit.
            Assert.True(game.WaitForExit(30000));
            Assert.Contains("Analytics: menu", output);
            Assert.DoesNotContain("scene menutest_pc", output);
        }
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ShowsTheCrossPromotion()
    {
        Run(() =>
        {
            int lists = 0;
            string root = null;
            // A 7 by 5 texture is served as the promotion image, so the later width check of 7
            // tells the downloaded picture apart from any other.
            byte[] image = new Texture2D(7, 5).EncodeToPNG();
            // The first list is empty: the dialog waits and asks again.
            HttpListener listener = Serve(path => path.EndsWith(".png") ? image : System.Text.Encoding.UTF8.GetBytes(lists++ == 0 ? "" :
                "{\"games\":[{\"description\":\"Fly higher\",\"buttonText\":\"GET IT\",\"buttonUrl\":\"" + root + "store\",\"imgUrl\":\"" + root + "promo.png\"}]}"), out root);
            // WWW_URL_MAP sends requests for the crosspromo service address to the local server;
            // Serve picks a free loopback port and returns its root through root, which is set
            // before any request arrives, so the answering lambda can build store and image links
            // from it.
            Environment.SetEnvironmentVariable("WWW_URL_MAP", "https://www.studio.example/service/crosspromo/v4/=" + root);
            try
            {
                Start("click CrossPromoButton");
                Assert.False(Enabled("PlayButton"));
                // Until steps frames for up to ten seconds because the answer comes over a real
                // socket; after this first request lists is 1.
                Until(() => Printed.ToString().Contains("JSON was empty"));
                // Reopening after six seconds of game time makes a second request, and since lists
                // is no longer 0 it gets the one-game JSON.
                Do("wait 6", "click BackButton", "click CrossPromoButton");
                Until(() => Active("CrossPromoItem(Clone)") && The<RawImage>().texture.width == 7);
                // The description comes back in capitals, while the button text is shown as
                // served.
                Assert.Equal("FLY HIGHER", Text("Description"));
                Assert.Equal("GET IT", Text("GoButton/Text"));
                Do("click GoButton", "click BackButton");
                Assert.Contains("Open URL: " + root + "store", Printed.ToString());
                Assert.False(Active("CrossPromo"));
                Assert.True(Enabled("PlayButton"));
            }
            finally { listener.Stop(); }
        });
    }

    [Fact]
    public void ShowsTheLeaderboards()
    {
        Run(() =>
        {
            // Two boards are filled through the Steam API before the game starts: 7 on highscore
            // and 83456 on survival.
            Upload("highscore", 7);
            Upload("survival", 83456);
            Start("click LeaderboardButton", "wait 0.1");
            // The only entry is rank 1, padded to three digits, and the score 7 likewise shows as
            // 007; the name is the persona name in capitals, coloured yellow.
            Assert.Equal("001", Entry("Rank").text);
            Assert.Equal(SteamFriends.GetPersonaName().ToUpper(), Entry("Name").text);
            Assert.Equal("007", Entry("Score").text);
            Assert.Equal(Color.yellow, Entry("Name").color);
            Do("click SurvivalButton", "wait 0.1");
            // Survival scores are milliseconds: 83456 is 1 minute, 23 seconds and 456
            // milliseconds, shown as 01:23:456.
            Assert.Equal("01:23:456", Entry("Score").text);
            Do("click SocialLeaderboardButton");
            Assert.Contains("Social: signed in as", Printed.ToString());
            Assert.Contains("Social: leaderboards UI", Printed.ToString());
        });
    }

    [Fact]
    public void SetsAchievementsAndOpensTheOverlay()
    {
        Run(() =>
        {
            // The achievements button opens the Steam overlay; TriggerAchievement then both sets
            // STUNTMAN and stores the stats, which is printed.
            Start("click AchievementsButton");
            Assert.Contains("Steam overlay: Achievements", Printed.ToString());
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.STUNTMAN);
            Assert.Contains("STUNTMAN", SteamUserStats.Achievements);
            Assert.Contains("Steam: stats stored", Printed.ToString());
        });
    }

    /// <summary>
    /// Reads an exposed parameter of the Main mixer from resources; the lookup must succeed, and
    /// the value is in decibels, -80 when muted and 0 when on, as the settings test checks.
    /// </summary>
    static float Volume(string name)
    {
        float value;
        Assert.True(((AudioMixer)Resources.Load("Main")).GetFloat(name, out value));
        return value;
    }

    [Fact]
    public void ChangesTheSettings()
    {
        Run(() =>
        {
            Start("click SettingsButton");
            Assert.Equal("SOUND: ON", Text("SoundButton/Text"));
            // Each click toggles one setting: muting shows OFF, sets the mixer parameter to -80
            // and saves the flag, read back here from disk through Saved.
            Do("click SoundButton", "click MusicButton");
            Assert.Equal("SOUND: OFF", Text("SoundButton/Text"));
            Assert.Equal("MUSIC: OFF", Text("MusicButton/Text"));
            Assert.Equal(-80f, Volume("SoundVolume"));
            Assert.Equal(-80f, Volume("MusicVolume"));
            Assert.True(Saved.IsSoundMuted && Saved.IsMusicMuted);
            Do("click SoundButton");
            Assert.Equal(0f, Volume("SoundVolume"));
            Assert.False(Saved.IsSoundMuted);
            // Restore purchases must be handled like any command; Credits loads its own scene,
            // Back returns to the settings scene, and the Cancel key goes from settings to the
            // main menu.
            Do("click RestorePurchasesButton", "click CreditsButton");
            Assert.Equal("creditsmenu_pc", Application.loadedLevelName);
            Do("click BackButton");
            Assert.Equal("configuremenu_pc", Application.loadedLevelName);
            Do("press Cancel");
            Assert.Equal("menutest_pc", Application.loadedLevelName);
        });
    }

    [Fact]
    public void BrowsesTheHelicopters()
    {
        Run(() =>
        {
            // Give saves an owned basic helicopter, so browsing to it (shown as RESCUE) selects
            // it, while CLASSIC, not owned, leaves basic selected and shows its coin price with
            // the required rank in red.
            Give("basic");
            Start("click PlayButton");
            Assert.Equal("STARTER", Text("ChoppaName"));
            Do("click NextButton");
            Assert.Equal("RESCUE", Text("ChoppaName"));
            Assert.Equal("basic", Saved.SelectedChoppa.Id);
            Do("click NextButton", "click NextButton");
            Assert.Equal("CLASSIC", Text("ChoppaName"));
            Assert.Equal("200 COINS", Text("Price"));
            Assert.Equal(Color.red, Find("RequiredRank").GetComponent<Text>().color);
            Assert.Equal("basic", Saved.SelectedChoppa.Id);
            // Four steps back from the fourth entry wrap past the first to the last one, the
            // seasonal helicopter in the Christmas window and the golden one otherwise.
            Do("click PreviousButton", "click PreviousButton", "click PreviousButton", "click PreviousButton");
            Assert.Equal(Christmas ? "SANTA'S SLED" : "GOLDEN BOY", Text("ChoppaName"));
            Assert.Equal(Christmas ? "Ho ho ho! Only around Christmas." : "Solid gold and very shiny.", Text("ChoppaInfo"));
        });
    }

    [Fact]
    public void BuysAHelicopterWithCoins()
    {
        Run(() =>
        {
            // Two debug grants and buying the helicopter after the starter leave 50 coins, and the
            // purchase unlocks two achievements.
            Start("click PlayButton", "click DebugCoinsButton", "click DebugCoinsButton", "click NextButton", "click PurchaseWithCoins");
            Assert.Equal(50, Saved.coins);
            Assert.True(Owns("basic"));
            Assert.Equal("basic", Saved.SelectedChoppa.Id);
            Assert.Contains("GET_TO_DA_CHOPPA", SteamUserStats.Achievements);
            Assert.Contains("UPGRADED_RESCUE_GEAR", SteamUserStats.Achievements);
            // The next helicopter cannot be bought with the 50 left: it stays unowned and the coin
            // text flashes red.
            Do("click NextButton", "click PurchaseWithCoins");
            Color flash = Find("CoinText").GetComponent<Text>().color;
            Assert.True(flash.r == 1f && flash.g < 0.1f, "coin text is not red");
            Assert.False(Owns("imaginary"));
            Do("click PreviousButton");
            // Buying the already owned helicopter again directly must neither charge nor add a
            // second copy; State is the live state, checked here without reloading from disk.
            The<SelectChoppa>().PurchaseChoppa();
            Assert.Equal(50, State.coins);
            Assert.Single(State.Choppas, c => c.Id == "basic");
        });
    }

    [Fact]
    public void BuysAHelicopterInTheStore()
    {
        Run(() =>
        {
            // The Steam app id is read from the environment and appears in the store URL with item
            // 100; after one second the loading overlay is still up and the helicopter is not
            // owned.
            Environment.SetEnvironmentVariable("SteamAppId", "4242");
            Start("click PlayButton", "click NextButton", "click PurchaseAsIAP", "wait 1");
            Assert.Contains("Steam overlay: web page https://store.steampowered.com/buyitem/4242/100", Printed.ToString());
            Assert.True(Active("LoadingOverlay(Clone)"));
            Assert.False(Owns("basic"));
        });
    }

    [Fact]
    public void Upgrades()
    {
        Run(() =>
        {
            // One debug grant is 100 coins and the first armor level costs 5, leaving 95; level n
            // costs 5n, so the next cost shows 10 and the button reads -10.
            Start("click PlayButton", "click DebugCoinsButton", "click AddArmor");
            Assert.Equal(95, Saved.coins);
            Assert.Equal(1, Saved.SelectedChoppa.Armor);
            Assert.Equal("1/5", Text("ArmorLevel"));
            Assert.Equal("10", Text("ArmorCost"));
            Assert.Equal("-10", Text("AddArmor/Text"));
            // Taking the level back clears the cost text, and after adding it again the balance is
            // still 95.
            Do("click SubtractArmor");
            Assert.Equal("", Text("ArmorCost"));
            Do("click AddArmor");
            Assert.Equal(95, Saved.coins);
            // Y adds to the selected row, the stick moves down a row.
            Do("click DebugCoinsButton", "click DebugCoinsButton");
            // Four Y presses take armor from 1 to 5 for 10+15+20+25 = 70; each later row starts at
            // 0 and its five presses cost 5+10+15+20+25 = 75. With the two extra grants the
            // balance was 295, hence 295 - 70 - 75 - 75 = 75 left.
            Do(Enumerable.Repeat("press Y", 4).Concat(new[] { "press Vertical=-1" }).Concat(Enumerable.Repeat("press Y", 5))
                .Concat(new[] { "press Vertical=-1" }).Concat(Enumerable.Repeat("press Y", 5)).ToArray());
            Choppa saved = Saved.SelectedChoppa;
            Assert.Equal(new[] { 5, 5, 5 }, new[] { saved.Armor, saved.Power, saved.Ladder });
            Assert.Equal(295 - 70 - 75 - 75, Saved.coins);
            Assert.Contains("MAXED_OUT_BABY", SteamUserStats.Achievements);
        });
    }

    [Fact]
    public void SelectsALevelAndFliesOff()
    {
        Run(() =>
        {
            Start("click PlayButton");
            // The helicopter screen opens with Start selected; level select disables the browse
            // buttons, and closing it restores them and the selection.
            Assert.Equal("StartButton", Selected);
            Do("click StartButton");
            Assert.False(Enabled("NextButton"));
            Do("click CloseLevelSelectButton");
            Assert.True(Enabled("NextButton"));
            Assert.Equal("StartButton", Selected);
            Do("click StartButton");
            Assert.Equal("200 COINS", Text("DesertCost"));
            // The desert offer's ad lowers the unlock price from 200 to 50 coins; one 100-coin
            // grant pays it, leaving 50, and the unlocked level is saved.
            Do("click DesertOfferButton", "click Ads");
            Assert.Equal("50 COINS", Text("DesertCost"));
            Do("click DebugCoinsButton", "click UnlockDesertButton");
            Assert.Equal(50, Saved.coins);
            Assert.Contains(LevelConfig.Level.DESERT, Saved.GetUnlockedLevels());
            Do("click PlayDesertButton", "wait 2");
            Assert.Equal("desert", Application.loadedLevelName);
        });
    }

    [Fact]
    public void OffersCoinsAndRunsTimers()
    {
        Run(() =>
        {
            // The ad grants 20 coins and starts a 30-minute cooldown, shown as 0:29:5x after 0.2
            // seconds; the doubler runs ten minutes and sets the coin rate to 2.
            Start("click PlayButton", "click GetCoinsButton", "click Ads", "wait 0.2");
            Assert.Equal(20, Saved.coins);
            Assert.False(Enabled("Ads"));
            Assert.StartsWith("0:29:5", Text("CoinRewardCooldown"));
            Do("click CloseOfferButton", "click CoinDoublerButton", "click ActivateCoinDoubler", "wait 0.2");
            Assert.StartsWith("DOUBLE COINS 9:5", Text("CoinDoublerTime"));
            Assert.False(Enabled("CoinDoublerButton"));
            Assert.Equal(2, GlobalPlayerState.CoinRate());
            // Playing a level and calling ShowFinishedMenu(false) directly reaches the finished
            // menu; its gift adds 50 to the 20 and starts a two-hour timer.
            Do("click StartButton", "click PlayButton", "wait 2");
            The<MenuManager>().ShowFinishedMenu(false);
            Do("wait 0.1", "click GiftButton", "wait 0.2");
            Assert.Equal(70, Saved.coins);
            Assert.False(Enabled("GiftButton"));
            Assert.StartsWith("NEXT GIFT IN 1:59:5", Text("GiftTimer"));
        });
    }

    [Fact]
    public void RunsTheTutorial()
    {
        Run(() =>
        {
            // The tutorial flies the starter in place of the selected basic with armor 2; once it
            // is passed, the selection and its armor come back.
            Give("basic");
            State.SelectedChoppa = State.Choppas.Last();
            State.SelectedChoppa.Armor = 2;
            Environment.SetEnvironmentVariable("PLATFORM", "LinuxPlayer");
            Start("click PlayButton", "wait 1");
            Assert.Equal("tutorial", Application.loadedLevelName);
            Assert.Equal("starter", State.SelectedChoppa.Id);
            // After the first half-second hold the player is still SPAWNED; the second hold brings
            // it to IDLE.
            Do("hold 960 180 0.5");
            Assert.Equal(PlayerLogic.PlayerState.SPAWNED, The<PlayerLogic>().state);
            Do("hold 320 180 0.5");
            Assert.Equal(PlayerLogic.PlayerState.IDLE, The<PlayerLogic>().state);
            // Touching the human with the ladder and bringing it into the raft finishes the
            // tutorial, which is saved, and seven seconds later the game scene loads.
            Do("touch Ladder Human(Clone)", "enter Raft(Clone) Human(Clone)");
            Assert.True(Saved.HasPassedTutorial);
            Assert.Equal("basic", State.SelectedChoppa.Id);
            Assert.Equal(2, State.SelectedChoppa.Armor);
            Do("wait 7");
            Assert.Equal("testscene", Application.loadedLevelName);
        });
    }

    [Fact]
    public void PlaysALevel()
    {
        Run(() =>
        {
            State.Missions.Add(new PestControlMission());
            // The level opens as stage 1 in its starting-up state; 2.5 seconds later the game
            // music plays and the player responds to input.
            Start("click PlayButton", "click StartButton", "click PlayButton", "wait 1");
            Assert.Equal("STAGE 1", Text("HelpText"));
            Assert.Equal(LevelConfig.LevelState.STARTING_UP, The<LevelConfig>().levelState);
            Do("wait 2.5");
            MusicPlayer music = The<MusicPlayer>();
            Assert.Same(music.gameMusic, music.GetComponent<AudioSource>().clip);
            Rigidbody2D body = The<PlayerLogic>().RigidBody;
            float vx = body.velocity.x;
            // A Horizontal axis of 1 must raise the body's x velocity above its value before the
            // press.
            Do("press Horizontal=1");
            Assert.True(body.velocity.x > vx);
            // One rescue gives 1 coin, 1 awesomeness and a high score of 1 on the oil rig and
            // shows the complete menu; five seconds later stage 2 begins.
            Do("touch Ladder Human(Clone)", "enter Raft(Clone) Human(Clone)");
            Assert.Equal(1, State.coins);
            Assert.Equal(1, State.awesomeness);
            Assert.Equal(1, State.GetHighScore(LevelConfig.Level.OIL_RIG));
            Assert.True(Active("CompleteMenu"));
            Do("wait 5");
            Assert.Equal("STAGE 2", Text("HelpText"));
        });
    }

    [Fact]
    public void BuildsTheDesert()
    {
        Run(() =>
        {
            // Unlocking the desert in the live state and saving it lets the level select offer it
            // at once.
            State.GetUnlockedLevels().Add(LevelConfig.Level.DESERT);
            GlobalPlayerState.Save();
            Start("click PlayButton", "click StartButton", "click PlayDesertButton", "wait 2");
            BezierCurve land = The<BezierCurve>();
            Assert.Equal(30, land.GetAnchorPoints().Length);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Debris>());
            // The raft stands on the land: raised from its prefab's height by the land's height there.
            Vector3 raft = Find("Raft(Clone)").transform.position;
            // The land is sampled at t = 0, 0.001 … 0.989 and the point with x nearest the raft is
            // taken as the ground under it; the assert allows 0.05 of difference.
            Vector3 ground = Enumerable.Range(0, 990).Select(i => land.GetPointAt(i / 1000f)).OrderBy(p => Math.Abs(p.x - raft.x)).First();
            Assert.Equal(-3.5f + ground.y - The<DesertLand>().transform.position.y, raft.y, 0.05);
        });
    }

    [Fact]
    public void PlaysSurvival()
    {
        Run(() =>
        {
            // Eight seconds into survival missiles exist; falling into the die zone ends the run
            // with a best time over 4 seconds, saved to disk and uploaded in milliseconds, so
            // 4.5678 s would go up as 4568.
            Start("click PlayButton", "click StartButton", "click PlaySurvivalButton", "wait 8");
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Missile>());
            Do("enter DieZone starter(Clone)", "wait 3");
            float best = State.BestTime;
            Assert.True(best > 4f);
            Assert.Equal(best, Saved.BestTime);
            Assert.Contains("Steam: leaderboard survival score " + Mathf.RoundToInt(best * 1000), Printed.ToString());
            // Survival offers no continue, and the finished screen shows the best time in the
            // level's time format.
            Assert.False(Active("ContinueMenu"));
            Assert.Equal("BEST TIME: " + LevelConfig.GetFormattedTime(best), Text("Best"));
        });
    }

    // A hard knock against the platform.
    static void Hit(PlayerLogic player)
    {
        player.RigidBody.velocity = new Vector2(0f, -10f);
        Do("touch " + player.name + " Platform(Clone)");
    }

    [Fact]
    public void DiesAndContinues()
    {
        Run(() =>
        {
            // With armor 1 the first hit leaves 1 health and sparks; after 0.6 s a second hit ends
            // the flight, and continuing from 10 coins costs 5.
            State.SelectedChoppa.Armor = 1;
            State.coins = 10;
            Start(ToOilRig);
            PlayerLogic player = The<PlayerLogic>();
            Hit(player);
            Assert.Equal(1, player.health);
            Assert.True(player.sparks);
            Do("wait 0.6");
            Hit(player);
            Do("wait 3");
            Assert.True(Enabled("YesButton"));
            Do("click YesButton");
            Assert.Equal(5, State.coins);
            Assert.Equal(LevelConfig.LevelState.RUNNING, The<LevelConfig>().levelState);
            // Dying again and declining the continue reaches the finished menu without a new high
            // score, the board reports the score 1 as kept, and the screenshot there is 320 pixels
            // wide.
            Do("wait 1", "enter DieZone starter(Clone)", "wait 3", "click NoButton");
            Assert.True(Active("NewFinishedMenu"));
            Assert.False(Active("NewHighScore"));
            Assert.Equal(320, Find("Screenshot").GetComponent<RawImage>().texture.width);
            Assert.Contains("Steam: leaderboard highscore score 1 kept", Printed.ToString());
            Do("click StartOverButton", "wait 0.5");
            Assert.Equal(1, LevelConfig.levelNumber);
            Assert.Equal("STAGE 1", Text("HelpText"));
        });
    }

    [Fact]
    public void Pauses()
    {
        Run(() =>
        {
            Start(ToOilRig);
            // Escape pauses with time scale 0 and Play resumes at 1; the tutorial opened from
            // pause keeps time stopped, and closing it returns to the pause menu with the level
            // still PAUSED.
            Do("press Escape");
            Assert.True(Active("NewPauseMenu"));
            Assert.Equal(0f, Time.timeScale);
            Do("click PlayButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(LevelConfig.LevelState.RUNNING, The<LevelConfig>().levelState);
            Assert.True(Active("Hud"));
            Do("press Escape", "click TutorialButton");
            Assert.True(Active("TVOSTutorial"));
            Assert.Equal(0f, Time.timeScale);
            Do("click Close");
            Assert.True(Active("NewPauseMenu"));
            Assert.Equal(LevelConfig.LevelState.PAUSED, The<LevelConfig>().levelState);
            float stopwatch = The<LevelConfig>().stopwatchTimer;
            // The stopwatch read while paused must have grown half a second after resuming.
            Do("click PlayButton", "wait 0.5");
            Assert.True(The<LevelConfig>().stopwatchTimer > stopwatch);
            Do("press Escape");
            Assert.True(Active("NewPauseMenu"));
            Do("click MainMenuButton", "wait 1");
            Assert.Equal("menutest_pc", Application.loadedLevelName);
        });
    }

    [Fact]
    public void RunsMissions()
    {
        Run(() =>
        {
            State.Missions.Add(new SavePersonNoHarmMission());
            Start(ToOilRig);
            Assert.Equal("SAVE A PERSON WITHOUT A SCRATCH", Text("MissionStatusPanel(Clone)/MissionText"));
            // After five seconds Select shows the mission progress, which starts at 0%.
            Do("wait 5", "press Select", "wait 0.5");
            Assert.Equal("0%", Text("MissionStatusPanel(Clone)/ProgressText"));
            Do("touch Ladder Human(Clone)", "enter Raft(Clone) Human(Clone)", "wait 0.5");
            Assert.True(Active("MissionCompletePanel(Clone)"));
            // The rescue pays 1 coin and the finished mission 5 more.
            Assert.Equal(1 + 5, State.coins);
            Do("wait 9");
            Mission next = State.Missions.Single();
            Assert.True(Active("NewMissionPanel(Clone)"));
            // Nine seconds later the next mission is offered; rerolling swaps it for one of
            // another type and then disables the reroll button.
            Do("press Escape", "click RerollButton", "wait 0.2");
            Assert.NotSame(next, State.Missions.Single());
            Assert.NotEqual(next.GetType(), State.Missions.Single().GetType());
            Assert.False(Enabled("RerollButton"));
        });
    }

    [Fact]
    public void HazardsActAndReport()
    {
        Run(() =>
        {
            // Of the two missions only one is left after the barrel blast, with a third of its
            // progress, and 5 coins are paid along with PEST_CONTROL.
            State.Missions.Add(new ExplodeBarrelsMission());
            State.Missions.Add(new MissileManiacMission());
            Start(ToOilRig);
            GameObject barrel = Find("ExplosiveBarrel");
            Do("touch ExplosiveBarrel Platform(Clone)", "wait 0.5");
            Assert.True(barrel == null);
            Assert.Equal(1 / 3f, State.Missions.Single().Progress);
            Assert.Equal(5, State.coins);
            Assert.Contains("PEST_CONTROL", SteamUserStats.Achievements);
            // A second blast breaks nothing again: one smoke each.
            foreach (string broken in new[] { "Sawblade", "MissileCannon" })
            {
                // Sending the blast again to the sawblade and missile cannon, already broken, must
                // leave exactly one Effect(Clone) child on each.
                Find(broken).SendMessage("ApplyExplosionEffect");
                Assert.Single(Find(broken).transform.Cast<Transform>(), t => t.name == "Effect(Clone)");
            }
            Do("enter DieZone starter(Clone)");
            Assert.True(The<PlayerLogic>().IsDead());
        });
    }

    [Fact]
    public void KeepsProgressAcrossStarts()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // Both runs share one folder, so the second starts from what the first saved: 100 granted,
        // 5 spent on armor and 20 from the ad give 115, and the ad cooldown still holds.
        Run(dir, () => Start("click PlayButton", "click DebugCoinsButton", "click AddArmor", "click GetCoinsButton", "click Ads"));
        Run(dir, () =>
        {
            Start("click PlayButton", "click GetCoinsButton", "wait 0.2");
            Assert.Equal("115", Text("CoinText"));
            Assert.Equal(1, State.SelectedChoppa.Armor);
            Assert.False(Enabled("Ads"));
            // Resetting progress brings coins and armor back to 0.
            Do("click CloseOfferButton", "click ResetProgressButton");
            Assert.Equal("0", Text("CoinText"));
            Assert.Equal(0, State.SelectedChoppa.Armor);
        });
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ShowsTheRank()
    {
        Run(() =>
        {
            // Awesomeness 5 is rank 2 and 20% of the way to the next rank, drawn as 20 of a
            // 100-wide bar; the second helicopter's required rank then shows in white.
            State.awesomeness = 5;
            Start("click PlayButton", "click NextButton");
            Assert.Equal("RANK 2", Text("RankText"));
            Assert.Equal(100 * 0.2f, Find("RankProgress/New").GetComponent<RawImage>().rectTransform.sizeDelta.x, 3);
            Assert.Equal(Color.white, Find("RequiredRank").GetComponent<Text>().color);
        });
    }

    [Fact]
    public void ShowsEnglishTexts()
    {
        Run(() =>
        {
            // The exit dialog's question is read in English.
            Start("click ExitButton");
            Assert.Equal("DO YOU WANT TO QUIT?", Text("Question"));
            // The loading screen lasts one frame, so the test steps the engine through it.
            Application.LoadLevel("loadingscreen");
            Engine.RunFrame();
            Text hint = Find("Hint").GetComponent<Text>();
            Engine.RunFrame();
            // The hint must be one of the localized hint texts, and an unknown key gives null.
            Assert.Contains(hint.text, Constants.hints.Select(SmartLocalization.LanguageManager.Instance.GetTextValue));
            Assert.Null(SmartLocalization.LanguageManager.Instance.GetTextValue("no.such.key"));
        });
    }

    [Fact]
    public void TakesAScreenshotAndSharesTheStage()
    {
        Run(() =>
        {
            Start(ToOilRig);
            // Pausing saves screenshot.png in the data folder; the share text names stage 1 and
            // ends with each platform's store link.
            Do("press Escape");
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "screenshot.png")));
            Assert.Equal("I got to stage 1 in @ChoppaGame! #gettothechoppa " + Constants.CHOPPA_ANDROID_APP_URL, ShareUtil.ShareTextAndroid());
            Assert.Equal("I got to stage 1 in @ChoppaGame! #gettothechoppa " + Constants.CHOPPA_IOS_APP_URL, ShareUtil.ShareTextIOS());
            // The non-public static Share(string, string) of GeneralShare is called through
            // reflection, and its Android calls are printed, here the intent's text/plain type.
            typeof(ShareUtil).Assembly.GetType("CydeVik.Social.GeneralShare").GetMethod("Share", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(string), typeof(string) }, null).Invoke(null, new object[] { ShareUtil.shareTitle, ShareUtil.ShareTextAndroid() });
            Assert.Contains("Android: android.content.Intent.setType(text/plain)", Printed.ToString());
        });
    }

    [Fact]
    public void SchedulesNotificationsOnPhonesOnly()
    {
        Run(() =>
        {
            // Without PLATFORM set nothing Android is printed; as Android, the one-minute delay
            // appears in milliseconds, and the pattern accepts 50000 to 60000 because time passes
            // between DateTime.Now and the call.
            PushNotificationUtil.SendNotification("Gift!", DateTime.Now.AddMinutes(1), false, 7);
            Assert.DoesNotContain("Android", Printed.ToString());
            Environment.SetEnvironmentVariable("PLATFORM", "Android");
            PushNotificationUtil.SendNotification("Gift!", DateTime.Now.AddMinutes(1), false, 7);
            Assert.Matches(@"NotificationUtil\.sendNotification\(.*, Gift!, (5\d{4}|60000), 7\)", Printed.ToString());
        });
    }

    [Fact]
    public void PlaysTheMusic()
    {
        Run(() =>
        {
            // Five seconds into survival the survival track must be the playing clip.
            Start("click PlayButton", "click StartButton", "click PlaySurvivalButton", "wait 5");
            MusicPlayer music = The<MusicPlayer>();
            Assert.Same(music.survivalMusic, music.GetComponent<AudioSource>().clip);
            Assert.True(music.GetComponent<AudioSource>().isPlaying);
        });
    }
}
