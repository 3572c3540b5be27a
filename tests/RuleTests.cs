// The rules, branches and error paths the features rest on.
using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class PlayerStateRules
{
    [Fact]
    public void CoinRateDoublesWithTheDoublerHelicopterOrTimerButNotTwice()
    {
        Run(() =>
        {
            Assert.Equal(1, State.CollectLootCrate(LootCrate.LootType.REGULAR));
            Assert.Equal(1, State.TraverseHardRoute());
            Assert.Equal(1, State.awesomeness);
            // Give adds the helicopter to the end of Choppas, so Last() selects the one just
            // given.
            Give("goldenboy");
            State.SelectedChoppa = State.Choppas.Last();
            Assert.Equal(6, State.CollectLootCrate(LootCrate.LootType.X3));
            Timers.ResetTimer(Timer.COIN_DOUBLER_AD);
            // With both the helicopter bonus and the doubler timer active, the rate stays 2; the
            // bonuses do not stack.
            Assert.Equal(2, GlobalPlayerState.CoinRate());
            State.SelectedChoppa = State.Choppas[0];
            Assert.Equal(4, State.CollectLootCrate(LootCrate.LootType.X2));
            Assert.Equal(1 + 1 + 6 + 4, State.coins);
        });
    }

    /// <summary>
    /// Rank is the floor of the square root of awesomeness, and progress is the share of the way
    /// from rank² to (rank+1)². For example, 3 gives rank 1 and (3 − 1) / (4 − 1) = 2/3. 8 gives
    /// rank 2 and (8 − 4) / (9 − 4) = 0.8. An exact square such as 4 restarts progress at 0.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0f)]
    [InlineData(3, 1, 2 / 3f)]
    [InlineData(4, 2, 0f)]
    [InlineData(8, 2, 0.8f)]
    public void RankIsTheRootOfAwesomenessAndProgressRunsToTheNextSquare(long awesomeness, int rank, float progress)
    {
        Run(Tuple.Create(awesomeness, rank, progress), t =>
        {
            State.awesomeness = t.Item1;
            Assert.Equal(t.Item2, State.GetCurrentRank());
            // Progress floats are compared to four decimal places, so 2/3 need not match bit for
            // bit.
            Assert.Equal(t.Item3, State.GetRankProgress(), 4);
        });
    }

    /// <summary>
    /// OnFinishLevel returns true only when the score is strictly above the stored best. Equal or
    /// lower scores return false and leave the best in place. An unplayed level reads 0, and each
    /// level keeps its own best.
    /// </summary>
    [Fact]
    public void KeepsTheBestScorePerLevel()
    {
        Run(() =>
        {
            Assert.True(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 3));
            Assert.False(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 3));
            Assert.False(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 2));
            Assert.Equal(3, State.GetHighScore(LevelConfig.Level.OIL_RIG));
            Assert.Equal(0, State.GetHighScore(LevelConfig.Level.DESERT));
            Assert.True(State.OnFinishLevel(LevelConfig.Level.DESERT, 1));
            Assert.Equal(3, State.GetHighScore(LevelConfig.Level.OIL_RIG));
        });
    }

    /// <summary>
    /// A saved state must round-trip coins, best time, level scores, unlocked levels, missions and
    /// owned helicopters. The armour set to 9 is expected to load as 5.
    /// </summary>
    [Fact]
    public void SavesLoadsAndResets()
    {
        Run(() =>
        {
            State.coins = 42;
            State.BestTime = 12.5f;
            State.GetUnlockedLevels().Add(LevelConfig.Level.DESERT);
            State.OnFinishLevel(LevelConfig.Level.SURVIVAL, 9);
            State.Missions.Add(new SavePeople());
            Give("ufo");
            State.Choppas.Last().Armor = 9;
            GlobalPlayerState.Save();
            GlobalPlayerState loaded = GlobalPlayerState.Load();
            Assert.Equal(42, loaded.coins);
            Assert.Equal(12.5f, loaded.BestTime);
            Assert.Equal(9, loaded.GetHighScore(LevelConfig.Level.SURVIVAL));
            Assert.Contains(LevelConfig.Level.DESERT, loaded.GetUnlockedLevels());
            Assert.IsType<SavePeople>(loaded.Missions.Single());
            Assert.Equal(5, loaded.Choppas.Last().Armor);

            // The save file is overwritten with text that cannot be read as a saved state. Load is
            // then expected to return a state with zero coins rather than throw.
            string file = Path.Combine(Application.persistentDataPath, GlobalPlayerState.SAVE_FILE_NAME);
            File.WriteAllText(file, "not a saved state");
            Allowed = "Serialization";
            Assert.Equal(0, GlobalPlayerState.Load().coins);

            // ResetProgress must delete the file and leave only the starter helicopter and the oil
            // rig level.
            GlobalPlayerState.ResetProgress();
            Assert.False(File.Exists(file));
            Assert.Equal(0, State.coins);
            Assert.Equal("starter", State.Choppas.Single().Id);
            Assert.Equal(LevelConfig.Level.OIL_RIG, State.GetUnlockedLevels().Single());
        });
    }

    /// <summary>
    /// The flags saved as false and true come back as true and false once the menu has started with
    /// PLATFORM set to LinuxPlayer. The saved values are therefore replaced, not kept.
    /// </summary>
    [Fact]
    public void TheMenuBringsSavedEmpFlagsInLineOffController()
    {
        Run(() =>
        {
            Give("balloon");
            State.Choppas[0].EMPVulnerable = false;
            State.Choppas[1].EMPVulnerable = true;
            GlobalPlayerState.Save();
            Environment.SetEnvironmentVariable("PLATFORM", "LinuxPlayer");
            Start();
            Assert.True(Saved.Choppas[0].EMPVulnerable);
            Assert.False(Saved.Choppas[1].EMPVulnerable);
        });
    }
}

public class TimerRules
{
    /// <summary>
    /// Resetting the coin doubler gives about ten minutes, with five seconds of slack for the time
    /// the test takes. A timer never reset, or an unknown id, reads 0, and the unknown id prints a
    /// message. Resetting an unknown id adds nothing to the file.
    /// </summary>
    [Fact]
    public void RemainingTimeAndTheFileLayout()
    {
        Run(() =>
        {
            long before = DateTime.Now.Ticks;
            Timers.ResetTimer(Timer.COIN_DOUBLER_AD);
            Assert.InRange(Timers.GetRemaining("COIN_DOUBLER_AD"), TimeSpan.FromMinutes(10).Ticks - TimeSpan.FromSeconds(5).Ticks, TimeSpan.FromMinutes(10).Ticks);
            Assert.Equal(0, Timers.GetRemaining(Timer.FREE_GIFT_COOLDOWN));
            Assert.Equal(0, Timers.GetRemaining("NO_SUCH_TIMER"));
            Assert.Contains("No timer found for id NO_SUCH_TIMER", Printed.ToString());
            Timers.ResetTimer("NO_SUCH_TIMER");
            // game.data holds an Int32 count, then for each entry a length-prefixed string id and
            // the Int64 tick count of its reset time. Reading exactly one entry must reach the end
            // of the stream.
            using (var data = new BinaryReader(File.OpenRead(Path.Combine(Application.persistentDataPath, "game.data"))))
            {
                Assert.Equal(1, data.ReadInt32());
                Assert.Equal("COIN_DOUBLER_AD", data.ReadString());
                // The stored ticks fall between the times before and after the reset. The file
                // therefore keeps when the timer started, not when it ends.
                Assert.InRange(data.ReadInt64(), before, DateTime.Now.Ticks);
                Assert.Equal(data.BaseStream.Length, data.BaseStream.Position);
            }
        });
    }

    /// <summary>
    /// Run is given a directory holding a hand-written game.data. A free gift entry started 30
    /// minutes ago reads 89 to 90 minutes remaining, so the cooldown runs 120 − 30 = 90 minutes
    /// from that point.
    /// </summary>
    [Fact]
    public void LoadTheirFileOrStartExpired()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        using (var data = new BinaryWriter(File.Create(Path.Combine(dir, "game.data"))))
        {
            data.Write(1);
            data.Write("FREE_GIFT_COOLDOWN");
            data.Write(DateTime.Now.AddMinutes(-30).Ticks);
        }
        Run(dir, () => Assert.InRange(Timers.GetRemaining(Timer.FREE_GIFT_COOLDOWN), TimeSpan.FromMinutes(89).Ticks, TimeSpan.FromMinutes(90).Ticks));
        // This file claims two entries but holds one, so reading runs past the end. Loading must
        // then print the failure and treat every timer as expired.
        using (var data = new BinaryWriter(File.Create(Path.Combine(dir, "game.data"))))
        {
            data.Write(2);
            data.Write("FREE_GIFT_COOLDOWN");
            data.Write(DateTime.Now.Ticks);
        }
        Run(dir, () =>
        {
            Assert.Equal(0, Timers.GetRemaining(Timer.FREE_GIFT_COOLDOWN));
            Assert.Contains("Unable to load TimerData", Printed.ToString());
        });
        Directory.Delete(dir, true);
    }
}

public class LevelRules
{
    /// <summary>
    /// The level is 2 × maxLength + 1 cells with 'S' in the middle. At most two platforms are
    /// placed, one on each side of the start, each minLength to maxLength cells away. Cells
    /// strictly between the start and a platform hold digit characters within the difficulty range,
    /// and every other cell stays '\0'. With (4, 4, 3, 1, 1) the array has 9 cells and the
    /// platforms sit at 0 and 8.
    /// </summary>
    [Theory]
    [InlineData(2, 3, 1, 0, 0)]
    [InlineData(1, 5, 2, 0, 2)]
    [InlineData(4, 4, 3, 1, 1)]
    public void TheLevelIsATunnelEachWayFromTheStart(int minLength, int maxLength, int objectives, int minDifficulty, int maxDifficulty)
    {
        // The generator places cells at random, so each case is checked over forty levels.
        for (int n = 0; n < 40; n++)
        {
            char[] level = new LevelGenerator().Generate(minLength, maxLength, objectives, minDifficulty, maxDifficulty);
            Assert.Equal(maxLength * 2 + 1, level.Length);
            Assert.Equal('S', level[maxLength]);
            int[] platforms = Enumerable.Range(0, level.Length).Where(i => level[i] == 'P').ToArray();
            Assert.Equal(Math.Min(objectives, 2), platforms.Length);
            if (platforms.Length == 2) Assert.True(platforms[0] < maxLength && platforms[1] > maxLength);
            foreach (int p in platforms) Assert.InRange(Math.Abs(p - maxLength), minLength, maxLength);
            for (int i = 0; i < level.Length; i++)
            {
                // The comparison runs from the lower to the higher index, so it works for
                // platforms on either side of the start.
                bool inside = platforms.Any(p => Math.Min(p, maxLength) < i && i < Math.Max(p, maxLength));
                if (inside) Assert.InRange(level[i] - '0', minDifficulty, maxDifficulty);
                else if (i != maxLength && !platforms.Contains(i)) Assert.Equal('\0', level[i]);
            }
        }
    }

    /// <summary>
    /// The format is minutes:seconds:milliseconds, and minutes do not wrap at an hour. For example,
    /// 3723.25 s is 62 minutes, 3 seconds and 250 ms.
    /// </summary>
    [Theory]
    [InlineData(0f, "00:00:000")]
    [InlineData(61.5f, "01:01:500")]
    [InlineData(3723.25f, "62:03:250")]
    public void FormatsTimeAsMinutesSecondsMilliseconds(float seconds, string text)
    {
        Assert.Equal(text, LevelConfig.GetFormattedTime(seconds));
    }

    /// <summary>
    /// Continuing costs the larger of the stage number and 5 coins. Stage 1 needs 5, so 4 coins are
    /// refused; stage 7 needs 7.
    /// </summary>
    [Theory]
    [InlineData(1, 4, false)]
    [InlineData(1, 5, true)]
    [InlineData(7, 6, false)]
    [InlineData(7, 7, true)]
    public void ContinuingCostsTheStageButAtLeastFiveCoins(int stage, int coins, bool possible)
    {
        Run(Tuple.Create(stage, coins, possible), t =>
        {
            Start(ToOilRig);
            // levelNumber is static and must be set before StartUp reads it.
            LevelConfig.levelNumber = t.Item1;
            The<LevelConfig>().StartUp();
            State.coins = t.Item2;
            Assert.Equal(t.Item3, The<LevelConfig>().ContinuePossibleWithCoins());
        });
    }

    /// <summary>
    /// At 9.5 the warning asks the player to go down, and at 10.5 the player state turns to
    /// stalling. Back at 2, the warning hides within 1.5 s. Below the sea at −4 the player is still
    /// alive after 0.5 s and dead by 1.2 s.
    /// </summary>
    [Fact]
    public void AltitudeWarnsStallsAndDrowns()
    {
        Run(() =>
        {
            Start(ToOilRig);
            PlayerLogic player = The<PlayerLogic>();
            float x = player.transform.position.x;
            player.transform.position = new Vector3(x, 9.5f, 0f);
            Do("wait 0.1");
            Assert.Equal("TOO HIGH! GO DOWN!", Text("WarningText"));
            player.transform.position = new Vector3(x, 10.5f, 0f);
            Do("wait 0.1");
            Assert.Equal("ENGINE STALLING!", Text("WarningText"));
            Assert.Equal(PlayerLogic.PlayerState.STALLING, player.state);
            player.transform.position = new Vector3(x, 2f, 0f);
            Do("wait 1.5");
            Assert.False(Active("WarningText"));
            player.transform.position = new Vector3(x, -4f, 0f);
            Do("wait 0.5");
            Assert.False(player.IsDead());
            Do("wait 0.7");
            Assert.True(player.IsDead());
        });
    }

    /// <summary>
    /// With armour 2 the player starts at health 3. A landing at −2 costs nothing. Two touches in a
    /// row at −10 cost one point, because the second falls within the immunity after the first. The
    /// loot crate touch 0.6 s later also leaves health at 2.
    /// </summary>
    [Fact]
    public void OnlyHardHitsOutsideTheImmunityCostArmour()
    {
        Run(() =>
        {
            State.SelectedChoppa.Armor = 2;
            Start(ToOilRig);
            PlayerLogic player = The<PlayerLogic>();
            player.RigidBody.velocity = new Vector2(0f, -2f);
            Do("touch " + player.name + " Platform(Clone)");
            Assert.Equal(3, player.health);
            player.RigidBody.velocity = new Vector2(0f, -10f);
            Do("touch " + player.name + " Platform(Clone)", "touch " + player.name + " Platform(Clone)");
            Assert.Equal(2, player.health);
            Do("wait 0.6", "touch " + player.name + " LootCrate");
            Assert.Equal(2, player.health);
        });
    }

    /// <summary>
    /// The steps rescue one person, wait, then drop the helicopter into the DieZone. The end screen
    /// must mark a new high score of 1.
    /// </summary>
    [Fact]
    public void DyingAfterABetterStageMarksTheHighScore()
    {
        Run(() =>
        {
            State.Missions.Add(new PestControlMission());
            Start(ToOilRig);
            Do("touch Ladder Human(Clone)", "enter Raft(Clone) Human(Clone)", "wait 8.5", "enter DieZone starter(Clone)", "wait 3");
            Assert.True(Active("NewHighScore"));
            Assert.Equal("HIGH SCORE: 1", Text("Best"));
        });
    }

    /// <summary>
    /// A missile touching the helicopter must be destroyed. The missile-survival mission it
    /// completes is removed and pays its 5 coins.
    /// </summary>
    [Fact]
    public void AMissileHitThePlayerSurvivesIsReported()
    {
        Run(() =>
        {
            State.Missions.Add(new LaunchPanicMission());
            Start(ToOilRig);
            GameObject missile = UnityEngine.Object.Instantiate(Prefabs.Missile(), The<PlayerLogic>().transform.position, Quaternion.identity);
            Do("touch " + missile.name + " starter(Clone)");
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not see.
            Assert.True(missile == null);
            Assert.Empty(State.Missions);
            Assert.Equal(5, State.coins);
        });
    }

    /// <summary>
    /// Dying in the tutorial shows the retry text and, 2.5 s later, reloads the tutorial with a
    /// living player. Skipping loads the game scene and records the tutorial as passed.
    /// </summary>
    [Fact]
    public void TutorialDeathRestartsAndSkipGoesToTheLevel()
    {
        Run(() =>
        {
            Environment.SetEnvironmentVariable("PLATFORM", "LinuxPlayer");
            Start("click PlayButton", "wait 1", "enter DieZone starter(Clone)");
            Assert.Equal("OOPS! LET'S TRY THAT AGAIN", Text("HelpText"));
            Do("wait 2.5");
            Assert.Equal("tutorial", Application.loadedLevelName);
            Assert.False(The<PlayerLogic>().IsDead());
            Do("click SkipButton", "wait 2");
            Assert.Equal("testscene", Application.loadedLevelName);
            Assert.True(State.HasPassedTutorial);
        });
    }

    /// <summary>
    /// The second coin starts 1.6 s after the first and is given a 0.2 s delay. Within 3 s both
    /// must be gone, so delaying one coin does not hold back the other.
    /// </summary>
    [Fact]
    public void ACoinDelayedLeavesTheOthersFlying()
    {
        Run(() =>
        {
            Start(ToOilRig);
            GameObject coin = Prefabs.Coins().GetComponent<ConstantSpawner>().coinPrefab;
            GameObject first = UnityEngine.Object.Instantiate(coin);
            Do("wait 1.6");
            GameObject second = UnityEngine.Object.Instantiate(coin);
            Do("wait 0.05");
            second.GetComponent<Coin>().SetDelay(0.2f);
            Do("wait 3");
            Assert.True(first == null && second == null);
        });
    }

    /// <summary>
    /// The second AudioSource plays the first drown clip once the person is under the sea. After
    /// the rescue, a stopped scream must not start again on the next frames.
    /// </summary>
    [Fact]
    public void APersonSavedFromTheSeaStopsDrowning()
    {
        Run(() =>
        {
            Start(ToOilRig);
            Human human = The<Human>();
            // Index 1 relies on the order of the AudioSources on the person prefab.
            AudioSource scream = human.GetComponents<AudioSource>()[1];
            human.transform.position = new Vector3(human.transform.position.x, -6f, 0f);
            Do("enter Human(Clone) Sea", "wait 0.1");
            Assert.Same(human.selectedHumanData.drownClips[0], scream.clip);
            Do("touch Ladder Human(Clone)", "enter Raft(Clone) Human(Clone)");
            scream.Stop();
            Do("wait 0.1");
            Assert.False(scream.isPlaying);
        });
    }

    [Fact]
    public void APersonGoneIsNoLongerTheTarget()
    {
        Run(() =>
        {
            Start(ToOilRig);
            // The person the helicopter tracks is gone; the frames after it must print no exception.
            UnityEngine.Object.Destroy(The<Human>().gameObject);
            Do("wait 0.1");
            Assert.Null(UnityEngine.Object.FindObjectOfType<Human>());
        });
    }

    /// <summary>
    /// Three points at resolution 2 make two segments. Each segment gets its first pair plus two
    /// sample pairs, six vertices in all, and does not share them with its neighbour.
    /// </summary>
    [Fact]
    public void TheGroundMeshJoinsTheSamplesOfEachSegment()
    {
        Run(() =>
        {
            BezierCurve curve = new GameObject("Ground").AddComponent<BezierCurve>();
            curve.resolution = 2;
            for (int i = 0; i < 3; i++) curve.AddPointAt(new Vector3(i * 4f, 0f, 0f));
            Mesh mesh = curve.gameObject.AddComponent<BezierMesh>().GenerateMesh();
            // Each segment: its first pair and two sample pairs, joined by two quads.
            Assert.Equal(12, mesh.vertices.Length);
            // Each quad on pairs (a, a+1) and (a+2, a+3) is drawn as triangles (a, a+2, a+1) and
            // (a+1, a+2, a+3). The second segment repeats the pattern offset by 6.
            Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 2, 4, 3, 3, 4, 5, 6, 8, 7, 7, 8, 9, 8, 10, 9, 9, 10, 11 }, mesh.triangles);
        });
    }
}

public class HazardRules
{
    /// <summary>
    /// Each rope's last child link must sit within 0.01 of its connected body B. Every launcher is
    /// raised one unit, with its direction point placed so that the direction point to the launcher
    /// runs along the aim.
    /// </summary>
    [Fact]
    public void RopesReachTheirWeightAndLaunchersAimTheirShot()
    {
        Run(() =>
        {
            Start(ToOilRig);
            foreach (SimpleRope rope in UnityEngine.Object.FindObjectsOfType<SimpleRope>())
            {
                Vector3 last = rope.transform.GetChild(rope.transform.childCount - 1).position;
                Assert.True(Vector3.Distance(rope.connectedBodyB.transform.position, last) < 0.01f, "the rope ends short of its weight");
            }
            Vector3 aim = new Vector3(-1f, -1f, 0f).normalized;
            foreach (Launcher launcher in UnityEngine.Object.FindObjectsOfType<Launcher>())
            {
                launcher.launcher.position += Vector3.up;
                launcher.direction.position = launcher.launcher.position - aim;
            }
            Do("wait 2.5");
            LavaBall[] shots = UnityEngine.Object.FindObjectsOfType<LavaBall>();
            Assert.NotEmpty(shots);
            foreach (LavaBall shot in shots)
                Assert.True(Vector3.Distance(aim, shot.transform.rotation * new Vector3(-1f, 0f, 0f)) < 0.01f, "the shot does not point along its flight");
        });
    }

    /// <summary>
    /// Two wheel joints with motors spinning at +300 and −300 must both end with the motor on,
    /// speed 0 and the original torque of 50. A motor at zero speed holds the wheel whichever way
    /// it turned.
    /// </summary>
    [Fact]
    public void BrakesStopTheWheelsEitherWay()
    {
        Run(() =>
        {
            Start();
            GameObject jeep = new GameObject("Jeep");
            WheelJoint2D forward = jeep.AddComponent<WheelJoint2D>(), backward = jeep.AddComponent<WheelJoint2D>();
            forward.motor = new JointMotor2D { motorSpeed = 300f, maxMotorTorque = 50f };
            backward.motor = new JointMotor2D { motorSpeed = -300f, maxMotorTorque = 50f };
            jeep.AddComponent<Breaks>().ActivateBreaks();
            Do("wait 0.1");
            foreach (WheelJoint2D wheel in new[] { forward, backward })
            {
                Assert.True(wheel.useMotor);
                Assert.Equal(0f, wheel.motor.motorSpeed);
                Assert.Equal(50f, wheel.motor.maxMotorTorque);
            }
        });
    }
}

public class MissionRules
{
    // Events by name; PERSON_GRAB:wet is a grab of a submerged person.
    static MissionEvent Event(string name)
    {
        // Only PERSON_GRAB carries data, and "submerged" is true only for the suffix wet. Any
        // other suffix is ignored, and an unknown event name makes Enum.Parse throw.
        string[] parts = name.Split(':');
        var type = (MissionEventType)Enum.Parse(typeof(MissionEventType), parts[0]);
        if (type != MissionEventType.PERSON_GRAB) return new MissionEvent(type);
        return new MissionEvent(type, new System.Collections.Generic.Dictionary<string, object> { { "submerged", parts[1] == "wet" } });
    }

    /// <summary>
    /// Progress is the share of the target reached, with unrelated events ignored; for example, two
    /// of three saves give 2/3. START_LEVEL between damage and a save lets the no-harm mission
    /// complete. PLAYER_DEATH between a burn and a save undoes the smoke mission. The water mission
    /// counts a save only after a submerged grab.
    /// </summary>
    [Theory]
    [InlineData(typeof(SavePeople), "PERSON_SAVE PERSON_SAVE COLLECT_CRATE", 2 / 3f, false)]
    [InlineData(typeof(SavePeople), "PERSON_SAVE PERSON_SAVE PERSON_SAVE", 1f, true)]
    [InlineData(typeof(CollectCrates), "COLLECT_CRATE COLLECT_CRATE COLLECT_CRATE", 1f, true)]
    [InlineData(typeof(ExplodeBarrelsMission), "BARREL_EXPLODE PERSON_SAVE", 1 / 3f, false)]
    [InlineData(typeof(PestControlMission), "NEUTRALIZE_SEAGULL NEUTRALIZE_SEAGULL NEUTRALIZE_SEAGULL", 1f, true)]
    [InlineData(typeof(NeedABathMission), "PERSON_CLEANSED PERSON_CLEANSED", 2 / 3f, false)]
    [InlineData(typeof(MissileManiacMission), "DESTROY_MISSILE_CANNON", 1f, true)]
    [InlineData(typeof(FowlPlayMission), "SEAGULL_ATTACK_SURVIVED", 1f, true)]
    [InlineData(typeof(LaunchPanicMission), "SURVIVE_MISSILE_HIT", 1f, true)]
    [InlineData(typeof(LumberjackMission), "DESTROY_SAWBLADE", 1f, true)]
    [InlineData(typeof(LumberjackMission), "DESTROY_MISSILE_CANNON", 0f, false)]
    [InlineData(typeof(HardRouteMission), "TRAVERSE_HARD_ROUTE", 1f, true)]
    [InlineData(typeof(SomersaultMission), "SOMERSAULT", 1f, true)]
    [InlineData(typeof(SavePersonNoHarmMission), "PERSON_DAMAGE PERSON_SAVE", 0f, false)]
    [InlineData(typeof(SavePersonNoHarmMission), "PERSON_DAMAGE START_LEVEL PERSON_SAVE", 1f, true)]
    [InlineData(typeof(SmokediverMission), "PERSON_SAVE", 0f, false)]
    [InlineData(typeof(SmokediverMission), "PERSON_BURN PERSON_SAVE", 1f, true)]
    [InlineData(typeof(SmokediverMission), "PERSON_BURN PLAYER_DEATH PERSON_SAVE", 0f, false)]
    [InlineData(typeof(SavePersonFromWaterMission), "PERSON_GRAB:dry PERSON_SAVE", 0f, false)]
    [InlineData(typeof(SavePersonFromWaterMission), "PERSON_GRAB:wet PERSON_SAVE", 1f, true)]
    public void MissionsCountTheirEvents(Type mission, string events, float progress, bool completed)
    {
        var m = (Mission)Activator.CreateInstance(mission);
        // Event strings are space-separated, and each one goes to the mission in order.
        foreach (string e in events.Split(' ')) m.OnMissionEvent(Event(e));
        Assert.Equal(progress, m.Progress, 4);
        Assert.Equal(completed, m.Completed);
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void PassLevelCompletesFromStageThree(int stage, bool completed)
    {
        // The mission reads the static stage number when the event arrives. It is put back to 1
        // before the asserts so later tests see the usual stage.
        LevelConfig.levelNumber = stage;
        var m = new PassLevelMission();
        m.OnMissionEvent(new MissionEvent(MissionEventType.PASS_LEVEL));
        LevelConfig.levelNumber = 1;
        Assert.Equal(completed, m.Completed);
        Assert.Equal("REACH STAGE 3", m.MissionText);
    }

    /// <summary>
    /// After one of three saves, the progress text is the truncated percentage 33, and both texts
    /// are upper case with their numbers.
    /// </summary>
    [Fact]
    public void MissionTextsAreUpperCaseWithTheirNumbers()
    {
        var m = new SavePeople();
        m.OnMissionEvent(new MissionEvent(MissionEventType.PERSON_SAVE));
        Assert.Equal("SAVE 3 PEOPLE", m.MissionText);
        Assert.Equal("REWARD: 5 COINS", m.RewardText);
        Assert.Equal("33", m.ProgressText);
    }
}

public class ShopRules
{
    /// <summary>
    /// Going by the test name, the cost is (level + 1) × 5 × the helicopter's ratio. For example,
    /// military at level 2 costs 3 × 5 × 3 = 45, and ufo at level 4 costs 5 × 5 × 4 = 100.
    /// </summary>
    [Theory]
    [InlineData("starter", 0, 5)]
    [InlineData("basic", 1, 20)]
    [InlineData("military", 2, 45)]
    [InlineData("ufo", 4, 100)]
    public void UpgradesCostTheNextLevelTimesFiveTimesTheRatio(string choppa, int level, int cost)
    {
        Run(Tuple.Create(choppa, level, cost), t =>
        {
            Start("click PlayButton");
            SelectChoppa select = The<SelectChoppa>();
            select.DisplayedChoppa = GlobalPlayerState.ALL_CHOPPAS.First(c => c.Id == t.Item1);
            Assert.Equal(t.Item3, select.GetUpgradeCost(t.Item2));
        });
    }

    /// <summary>
    /// With 3 coins, adding armour fails, and taking armour below 0 does nothing; neither changes
    /// the coins. At full unlocked armour, adding is refused and the cost and button texts are
    /// cleared.
    /// </summary>
    [Fact]
    public void RefusesWhatItCannotSell()
    {
        Run(() =>
        {
            State.coins = 3;
            Start("click PlayButton", "click AddArmor", "click SubtractArmor");
            Assert.Equal(0, State.SelectedChoppa.Armor);
            Assert.Equal(3, State.coins);
            State.SelectedChoppa.Armor = State.SelectedChoppa.UnlockedArmor = 5;
            State.coins = 150;
            Do("click AddArmor");
            Assert.Equal(5, State.SelectedChoppa.Armor);
            Assert.Equal("", Text("ArmorCost"));
            Assert.False(Active("AddArmor/Text"));
            // With 150 coins the desert is not unlocked. With 450, buying it leaves 250, a price
            // of 200.
            Do("click StartButton", "click UnlockDesertButton");
            Assert.DoesNotContain(LevelConfig.Level.DESERT, State.GetUnlockedLevels());
            State.coins = 450;
            Do("click UnlockDesertButton");
            The<SelectChoppa>().PurchaseDesert(() => { });
            Assert.Equal(250, State.coins);
        });
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SantasSledIsListedInSeasonOrWhenOwned(bool owned)
    {
        // Stepping back from the first helicopter shows Santa's sled only in season or when owned.
        // Otherwise the list wraps to golden boy.
        Run(owned, o =>
        {
            if (o) Give("santasled");
            Start("click PlayButton", "click PreviousButton");
            Assert.Equal(Christmas || o ? "SANTA'S SLED" : "GOLDEN BOY", Text("ChoppaName"));
        });
    }

    [Fact]
    public void DeliversHelicoptersOwnedOnSteamOnce()
    {
        Run(() =>
        {
            // Paid: test code alone fills the stand-in's inventory.
            SteamInventory.Items.Add(new SteamItemDetails_t { m_iDefinition = new SteamItemDef_t(106), m_unQuantity = 1 });
            // Two inventory items are added, but only golden boy is expected to become owned and
            // selected.
            SteamInventory.Items.Add(new SteamItemDetails_t { m_iDefinition = new SteamItemDef_t(999), m_unQuantity = 1 });
            Start("wait 0.1");
            Assert.True(Owns("goldenboy"));
            Assert.Equal("goldenboy", Saved.SelectedChoppa.Id);
            // A second start must not deliver the same item again, so the saved list keeps one
            // golden boy.
            Program.Start();
            Do("wait 0.1");
            Assert.Equal(new[] { "starter", "goldenboy" }, Saved.Choppas.Select(c => c.Id));
        });
    }
}

public class UiRules
{
    /// <summary>
    /// A path is read from the target component, or from targetObject once that is set. Passing a
    /// path to GetIntValue does not replace propertyPath, since GetBoolValue still reads the
    /// earlier path afterwards.
    /// </summary>
    [Fact]
    public void PropertySolverFollowsPathsFromTargetOrObject()
    {
        Run(() =>
        {
            Start();
            var solver = new GameObject("Solver").AddComponent<PropertySolver>();
            solver.target = The<MainMenu>();
            solver.propertyPath = "gameObject.name";
            Assert.Equal("Canvas", solver.GetStringValue());
            solver.targetObject = State;
            solver.propertyPath = "SelectedChoppa.Unlocked";
            Assert.True(solver.GetBoolValue());
            Assert.Equal(200, solver.GetIntValue("DesertCost"));
            Assert.True(solver.GetBoolValue());
            solver.propertyPath = "SelectedChoppa.MinRank";
            Assert.Equal(0, solver.GetIntValue());
        });
    }

    /// <summary>
    /// Each board shows the scores uploaded under its own name. The desert score of 1234 appears as
    /// is, while 7 appears as 007, padded to three digits.
    /// </summary>
    [Fact]
    public void LeaderboardsShowTheirOwnLevel()
    {
        Run(() =>
        {
            Upload("highscore", 7);
            Upload("highscore_desert", 1234);
            Start("click LeaderboardButton", "click DesertButton", "wait 0.1");
            Assert.Equal("LEADERBOARD", Text("LeaderboardTitle"));
            Assert.Equal("1234", Entry("Score").text);
            // Cancel must close the leaderboard. Opened from the finished menu, it must return
            // there.
            Do("press Cancel");
            Assert.False(Active("LeaderboardParent"));
            Do(ToOilRig);
            Do("enter DieZone starter(Clone)", "wait 3", "click LeaderboardButton", "wait 0.1");
            Assert.Equal("LEADERBOARD (OIL RIG)", Text("LeaderboardTitle"));
            Assert.Equal("007", Entry("Score").text);
            Do("press Cancel");
            Assert.True(Active("NewFinishedMenu"));
        });
    }

}
