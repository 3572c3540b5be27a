// The prefabs of the levels: the helicopters, people, coins and effects, and the level modules that
// LevelConfig loads from "Oil Rig/..." and "Desert/...".
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Play-ready prefabs are built lazily and cached by name, except the helicopters, which keep their
/// own array, and the people, hazards and lava balls, which are rebuilt on each call of their
/// builders.
/// </summary>
public static class Prefabs {
    /// <summary>
    /// Cache for Once, keyed by the name its caller gives; a key returns the object built first
    /// until that object compares equal to null.
    /// </summary>
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
    /// <summary>
    /// The helicopter array, rebuilt by Choppas whenever it is missing or its first entry compares
    /// equal to null.
    /// </summary>
    static GameObject[] choppas;

    // Each prefab is built once.
    public static GameObject Once(string name, Func<GameObject> build) {
        GameObject go;
        // A missing key and a cached object that now compares equal to null both run build and
        // store its result, so build runs at most once per key while its object lives.
        if (!made.TryGetValue(name, out go) || go == null) made[name] = go = build();
        return go;
    }

    // Blank placeholders for art and sound.
    public static AudioClip Clip() { return new AudioClip(); }
    /// <summary>
    /// Each call makes new clips; nothing here is cached, so two callers never share a clip.
    /// </summary>
    public static AudioClip[] Clips() { return new[] { Clip() }; }
    public static Sprite Sprite() { return new Sprite(); }

    // A prefab (outside any scene), or a part of one when a parent is given.
    public static GameObject Asset(string name, GameObject parent = null, string tag = null, string layer = null) {
        GameObject go = parent == null ? Engine.NewAsset(name) : Engine.NewAsset(name, parent);
        if (tag != null) go.tag = tag;
        // Layer names go through LayerMask.NameToLayer, so callers pass names such as "Player"
        // rather than layer numbers.
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    // A part at (x, y) with a box collider, solid or a trigger, and a body when it moves.
    static GameObject Part(string name, GameObject parent, float x, float y, bool trigger, bool body = true, string tag = null) {
        GameObject go = Asset(name, parent, tag);
        go.transform.localPosition = new Vector3(x, y, 0f);
        // Trigger parts such as the raft, wind and die zone are also passed body false, so they
        // get a collider but no Rigidbody2D.
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        if (body) go.AddComponent<Rigidbody2D>();
        return go;
    }

    // One particle effect serves every spark, smoke, splash, feather, explosion and confetti.
    public static GameObject Effect() {
        // Every caller gets the same cached GameObject, so all effect slots in these prefabs refer
        // to one object.
        return Once("Effect", () => Asset("Effect", null).AddComponent<ParticleSystem>().gameObject);
    }

    // A coin spawner (ConstantSpawner of coins), as the raft, crates, hard routes and missions pay.
    public static GameObject Coins() {
        return Once("Coins", () => {
            GameObject coin = Asset("Coin");
            coin.AddComponent<TrailRenderer>();
            coin.AddComponent<AudioSource>();
            coin.AddComponent<Coin>();
            // Only the spawner is cached under "Coins"; the coin it spawns is built inside the
            // same build call, so it too is made once and shared by every payer.
            return Build.Add<ConstantSpawner>(Asset("CoinSpawner"), "coinPrefab", coin).gameObject;
        });
    }

    // The helicopters, one per choppa id, for PlayerSpawn.
    public static GameObject[] Choppas() {
        // The cached array is reused only while it exists and its first helicopter is non-null;
        // otherwise every helicopter is built again.
        if (choppas != null && choppas[0] != null) return choppas;
        choppas = new GameObject[GlobalPlayerState.ALL_CHOPPAS.Length];
        // Entry i is the helicopter for ALL_CHOPPAS[i], so the array keeps that list's order and
        // length.
        for (int i = 0; i < choppas.Length; i++) choppas[i] = Choppa(GlobalPlayerState.ALL_CHOPPAS[i].Id);
        return choppas;
    }

    /// <summary>
    /// Not cached: each call builds a new helicopter, a Player-tagged root with physics, sound and
    /// trail, a Body holding the Rotor, and Tail, Ladder, Smoke, Speech and Radar children, with
    /// its scripts attached last.
    /// </summary>
    static GameObject Choppa(string id) {
        GameObject c = Asset(id, null, "Player", "Player");
        c.AddComponent<BoxCollider2D>();
        c.AddComponent<Rigidbody2D>();
        c.AddComponent<AudioSource>().clip = Clip();
        c.AddComponent<TrailRenderer>();
        Build.Add<ChoppaPrefabType>(c, "choppaId", id);
        GameObject body = Asset("Body", c, null, "Player");
        body.AddComponent<SpriteRenderer>().sprite = Sprite();
        GameObject rotor = Asset("Rotor", body, null, "Player");
        rotor.AddComponent<BoxCollider2D>();
        // The rotor gets two separate AudioSources, one per field, added in argument order.
        Build.Add<PotkuriScript>(rotor, "sparkAudioSource", rotor.AddComponent<AudioSource>(), "bladeHitAudioSource", rotor.AddComponent<AudioSource>());
        Asset("Tail", c, null, "Player");
        Asset("Ladder", c, "Ladder", "Player").transform.localPosition = new Vector3(0f, -0.5f, 0f);
        Asset("Smoke", c).AddComponent<ParticleSystem>();
        Text speech = Build.Text("Speech", c);
        // The speech starts hidden; Talker activates it when a line is said and hides it again
        // when its timer runs out.
        speech.gameObject.SetActive(false);
        // The radar item is built once and shared by all helicopters through Once.
        Build.Add<TrackingRadar>(Asset("Radar", c), "radarItem", Once("RadarItem", () => {
            GameObject item = Asset("RadarItem");
            Asset("TargetSprite", item).AddComponent<SpriteRenderer>().sprite = Sprite();
            return item;
        }));
        // The ladder link is built once, with the first helicopter's layer, and is then shared by
        // every later helicopter.
        GameObject ladderLink = Once("LadderLink", () => {
            GameObject link = Part("LadderLink", null, 0f, 0f, false);
            link.layer = c.layer;
            link.GetComponent<Rigidbody2D>().mass = 0.05f;
            link.AddComponent<HingeJoint2D>();
            return link;
        });
        // Sparks take the ParticleSystem component of the shared effect while the other three
        // slots take the effect GameObject itself; all four refer to the same object.
        Build.Add<PlayerLogic>(c, "sparksParticleSystem", Effect().GetComponent<ParticleSystem>(), "coinPrefab", Coins(),
            "explosionParticlePrefab", Effect(), "rankUpParticlePrefab", Effect(), "oilSplashParticlePrefab", Effect(),
            "frontSprite", Sprite(), "ladderPrefab", ladderLink, "hitClips", Clips(), "moveForceMagnitude", 10f);
        Build.Add<SimpleChoppaControls>(c);
        Build.Add<Talker>(c, "speechText", speech);
        return c;
    }

    // The spawn point LevelConfig places at the start ('S') of a level.
    public static GameObject ChopperSpawn() {
        // Choppas runs inside the build call, so the first ChopperSpawn call also builds the
        // helicopters, and later calls reuse both.
        return Once("ChopperSpawn", () => {
            GameObject spawn = Asset("ChopperSpawn");
            spawn.transform.position = new Vector3(0f, 2f, 0f);
            return Build.Add<PlayerSpawn>(spawn, "chopperPrefabs", Choppas()).gameObject;
        });
    }

    // The raft where people are saved.
    public static GameObject Raft() {
        return Once("Raft", () => {
            GameObject r = Part("Raft", null, 3f, -3.5f, true, false, "Raft");
            r.AddComponent<AudioSource>();
            return Build.Add<Goal>(r, "coinPrefab", Coins(), "confettiPrefab", Effect(), "onGoalSounds", Clips()).gameObject;
        });
    }

    /// <summary>
    /// Not cached: each call builds a new person, but its only caller here is Platform's cached
    /// build, so one person is made.
    /// </summary>
    static GameObject Human() {
        GameObject human = Part("Human", null, 0f, 0f, false, true, Constants.TAG_PEOPLE);
        human.AddComponent<AudioSource>();
        human.AddComponent<Animator>();
        human.AddComponent<SpriteRenderer>().sprite = Sprite();
        human.AddComponent<ReSkinAnimation>();
        // One skin entry, the "Worker" sheet, listed for all three levels; Human receives it as a
        // one-element array.
        Human.HumanData data = new Human.HumanData {
            spriteSheetName = "Worker", screamClips = Clips(), hitClips = Clips(), heyClips = Clips(), safeClips = Clips(), drownClips = Clips(),
            appearsInLevels = new[] { LevelConfig.Level.OIL_RIG, LevelConfig.Level.DESERT, LevelConfig.Level.SURVIVAL }
        };
        Build.Add<Human>(human, "humanData", new[] { data }, "grabClips", Clips(), "drownClip", Clip());
        Build.Add<GetBurned>(human, "burnedParticlePrefab", Effect(), "burnedColor", Color.black);
        Build.Add<GetWet>(human, "waterDropParticlePrefab", Effect(), "maxWetTime", 5f);
        Asset("GroundCheck", human).transform.localPosition = new Vector3(0f, -0.6f, 0f);
        Asset("SawbladeRags", human);
        Asset("Head", human).transform.localPosition = new Vector3(0f, 0.4f, 0f);
        return human;
    }

    // A platform ('P') with one person waiting on it.
    public static GameObject Platform() {
        return Once("Platform", () => {
            GameObject p = Part("Platform", null, 0f, 0f, false, false);
            // Since Platform is cached, every use of the platform shares this one person.
            Build.Add<Platform>(p, "humans", new[] { Human() });
            Asset("HumanSpawn", p, "HumanSpawn").transform.localPosition = new Vector3(0f, 1f, 0f);
            return p;
        });
    }

    // A missile: flies for its lifetime, then explodes.
    public static GameObject Missile() {
        return Once("Missile", () => {
            GameObject m = Part("Missile", null, 0f, 0f, false);
            Build.Add<Missile>(m, "speed", 10f, "lifetime", 3f);
            // The missile has a body and a solid collider, so ExplodeOnHit's collision callback
            // fires on its first contact, explodes once and destroys it.
            return Build.Add<ExplodeOnHit>(m, "explosionPrefab", Effect()).gameObject;
        });
    }

    // An obstacle ('0') carrying every hazard and pickup, each a named part; the barrel's blast
    // reaches the seagull, cannon, launcher, sawblade and jeep around it.
    static GameObject Hazards() {
        // Not cached: RegisterModules calls it once and registers the same object for both levels.
        // Positions below are local to this root.
        GameObject b = Asset("Hazards");
        Build.Add<Blocker>(b, "size", 10f);
        Sprite s = Sprite();
        GameObject crate = Part("LootCrate", b, -4.5f, 0f, false);
        crate.layer = LayerMask.NameToLayer("Collectible");
        crate.AddComponent<SpriteRenderer>();
        // All six sprite slots share the one placeholder s.
        Build.Add<LootCrate>(crate, "regularSprite", s, "x2Sprite", s, "x3Sprite", s, "regularSpriteChristmas", s,
            "x2SpriteChristmas", s, "x3SpriteChristmas", s, "coinPrefab", Coins(), "collectingLayers", (LayerMask)LayerMask.GetMask("Player"));
        GameObject route = Part("HardRoute", b, -4f, 5f, true, false);
        route.AddComponent<ParticleSystem>();
        Build.Add<HardRoute>(route, "passedPrefab", Effect(), "coinPrefab", Coins());
        GameObject gull = Part("Seagull", b, -0.5f, 1f, false);
        gull.AddComponent<Animator>();
        Build.Add<Seagull>(gull, "seagullAttackDistance", 30f, "attackSound", Clip(), "idleSound", Clip(), "hitSounds", Clips(), "featherParticlePrefab", Effect());
        GameObject cannon = Part("MissileCannon", b, 0f, 0f, true, false);
        cannon.AddComponent<AudioSource>();
        GameObject barrel = Asset("Barrel", cannon);
        barrel.AddComponent<HingeJoint2D>();
        Asset("Light", barrel).AddComponent<ParticleSystem>();
        Asset("MissileSpawnPoint1", barrel);
        Asset("MissileSpawnPoint2", barrel);
        // The MissileCannon component is kept so DestroyableCannon can list it as the one script
        // it disables.
        MissileCannon mc = Build.Add<MissileCannon>(cannon, "missileCount", 2, "launchClips", Clips(), "missilePrefab", Missile(), "reloadTime", 2f);
        Build.Add<DestroyableCannon>(cannon, "disabledStuff", new MonoBehaviour[] { mc }, "smokeParticlePrefab", Effect());
        GameObject launcher = Part("Launcher", b, 1f, 0f, false, false);
        launcher.AddComponent<AudioSource>();
        GameObject light = Asset("Light", launcher);
        light.AddComponent<ParticleSystem>();
        // The lava ball has no parent: it is a standalone projectile handed to the Launcher, not a
        // part of the module.
        GameObject lava = Part("LavaBall", null, 0f, 0f, false);
        lava.AddComponent<AudioSource>();
        lava.AddComponent<Animator>();
        Build.Add<LavaBall>(lava, "explodeClip", Clip(), "onHitClip", Clip());
        // The Muzzle and Aim children give the Launcher its origin and direction transforms;
        // brokenAudioSource is a second AudioSource, separate from the one added above.
        Build.Add<Launcher>(launcher, "launcher", Asset("Muzzle", launcher).transform, "direction", Asset("Aim", launcher).transform,
            "projectile", lava, "force", 10f, "reloadDelay", 4f, "attackDelay", 1f, "launchSounds", Clips(), "smokePrefab", Effect(),
            "brokenAudioSource", launcher.AddComponent<AudioSource>(), "light", light);
        GameObject saw = Part("Sawblade", b, 1.5f, 1.5f, false);
        // The sawblade carries both the box collider from Part and a circle collider.
        saw.AddComponent<CircleCollider2D>();
        saw.AddComponent<HingeJoint2D>();
        Build.Add<SawbladeEffectApplier>(saw, "bladeHitAudioSource", saw.AddComponent<AudioSource>(), "brokenAudioSource", saw.AddComponent<AudioSource>(),
            "smokeParticlePrefab", Effect(), "sawbladeSoundLayers", (LayerMask)LayerMask.GetMask("Player"));
        GameObject crusher = Part("Crusher", b, -1.5f, 3f, false);
        // The crusher's own SliderJoint2D is its only motor.
        Build.Add<PistonCrusher>(crusher, "motors", new[] { crusher.AddComponent<SliderJoint2D>() });
        GameObject rope = Part("Rope", b, -2.5f, 5f, false);
        // The rope's top end is kinematic at y 5, and its weight hangs from y 2, three units
        // lower.
        rope.GetComponent<Rigidbody2D>().isKinematic = true;
        // The rope link is a standalone prefab given to SimpleRope as ropePrefab, with a thin 0.1
        // by 0.5 collider and a hinge.
        GameObject link = Part("RopeLink", null, 0f, 0f, false);
        link.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.5f);
        link.AddComponent<HingeJoint2D>();
        Build.Add<SimpleRope>(rope, "connectedBodyA", rope, "connectedBodyB", Part("RopeWeight", b, -2.5f, 2f, false), "ropePrefab", link);
        Build.Add<ObjectWindZone>(Part("Wind", b, -3f, 3f, true, false), "windForce", new Vector2(-20f, 0f));
        Build.Add<DieZone>(Part("DieZone", b, -3.5f, -1f, true, false));
        GameObject jeep = Part("Jeep", b, 2f, 0f, false);
        jeep.AddComponent<Animator>();
        Build.Add<Jeep>(jeep, "explosionPrefab", Effect(), "smokePrefab", Effect());
        // With ExplodeOnHit's default radius 2, the barrel at (0.5, 0) reaches the cannon (0.5
        // away), launcher (0.5), jeep (1.5), seagull (about 1.41) and sawblade (about 1.80), while
        // the crusher at (-1.5, 3), about 3.61 away, is out of reach; the TAG_EXPLOSIVE tag makes
        // its explosion report a BARREL_EXPLODE mission event.
        Build.Add<ExplodeOnHit>(Part("ExplosiveBarrel", b, 0.5f, 0f, false, true, Constants.TAG_EXPLOSIVE), "explosionPrefab", Effect());
        return b;
    }

    // The level modules, as LevelConfig loads them: "<level>/Blockers/<difficulty>/..." and
    // "<level>/Platforms/<group>/...".
    public static void RegisterModules() {
        // Both modules are built once and the same two objects are registered for both levels,
        // e.g. "Oil Rig/Blockers/0/Hazards" and "Desert/Platforms/0/Platform"; difficulty and
        // group are only ever 0.
        GameObject hazards = Hazards(), platform = Platform();
        foreach (string level in new[] { "Oil Rig/", "Desert/" }) {
            Engine.RegisterAsset(level + "Blockers/0/Hazards", hazards);
            Engine.RegisterAsset(level + "Platforms/0/Platform", platform);
        }
    }
}
