/*
 * Controls the player chopper: input comes from the first enabled ControlScheme, and a state
 * machine goes from SPAWNED to MOVING or IDLE as input is held or released, through timed
 * STALLING, to DEAD. Start builds a chain of hinge-jointed ladder segments and sizes health from
 * the selected Choppa's Armor and Ladder upgrades. Update turns the body toward the nearest human,
 * or toward a Raft once carrying, and detects somersaults; FixedUpdate enforces the altitude band
 * and applies movement. The On* and collect methods raise MissionManager events and update the
 * carrying state or GlobalPlayerState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CydeVik.Log;

public class PlayerLogic : MonoBehaviour {
    public enum PlayerState {SPAWNED, IDLE, MOVING, DEAD, STALLING};

    /// <summary>
    /// SPAWNED lasts until the first input; held input gives MOVING and release gives IDLE;
    /// STALLING ignores input until stateTime passes stallAmount; DEAD is final and short-circuits
    /// most of Update and FixedUpdate.
    /// </summary>
    public PlayerState state;

    public ParticleSystem sparksParticleSystem;

    /// <summary>
    /// Base hit points; Start adds the selected Choppa's Armor and copies the sum into maxHealth,
    /// so Armor 2 gives 3.
    /// </summary>
    public int health = 1;
    /// <summary>
    /// Lower bound from LevelConfig, or -3.5 without one; falling below it drowns the chopper.
    /// </summary>
    private float chopperMinY;
    /// <summary>
    /// Ceiling: above it the chopper stalls, and within one unit below it the altitude warning
    /// shows.
    /// </summary>
    private float chopperMaxY = 10f;
    public GameObject coinPrefab;
    public GameObject explosionParticlePrefab;
    public GameObject rankUpParticlePrefab;

    public Sprite frontSprite;
    public GameObject ladderPrefab;
    public float chopperDamageVelocity = 3;
    public AudioClip[] hitClips;

    private Sprite originalBodySprite;

    public float visualDamageVelocity = -1;

    /// <summary>
    /// Rank at spawn; Update compares against it so only later rank-ups spawn the particle.
    /// </summary>
    private int currentRank = -1;
    public GameObject oilSplashParticlePrefab;

	public float moveForceMagnitude;

	private AudioSource helicopterSound;

	private LevelConfig levelConfig;

	private ParticleSystem[] smokeParticleSystems;

	private int maxHealth = 1;

    /// <summary>
    /// Minimum seconds between collision damage, measured by damageTimer.
    /// </summary>
    public float damageImmunityTime = 0.5f;

    private Vector2 hoverForce;

    private Vector2 moveDirection;

    private GameObject raft;

    /// <summary>
    /// Seconds a stall lasts before Update returns to IDLE.
    /// </summary>
    private float stallAmount = 1f;

    public Rigidbody2D RigidBody { get; set; }

    /// <summary>
    /// Raises a crate mission event when a MissionManager exists and returns GlobalPlayerState's
    /// result for the crate type.
    /// </summary>
    internal int CollectLootCrate(LootCrate.LootType type)
    {
        if(missionManager != null) {
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.COLLECT_CRATE));
        }

        return GlobalPlayerState.Instance.CollectLootCrate(type);
    }

    public GameObject choppaBody;

    private SpriteRenderer bodySpriteRenderer;
    private Transform tail;
    private ControlScheme controls;
    private MissionManager missionManager;
    private Animator[] allAnimators;
    private AudioSource audioSource;
    /// <summary>
    /// Set once the rotation passes the first checkpoint of a somersault, cleared on completion or
    /// reversal.
    /// </summary>
    public bool doingSomeraultForward;
    public bool doingSomersaultBackward;
    private float stateTime;
    public bool sparks;
    private bool smoking;
    private float bodyScale;
    private Transform ladderParent;
    private HingeJoint2D firstLadderJoint;
    private Material choppaMaterial;
    private float damageTimer;
    private bool isFlipped;
    /// <summary>
    /// Set to 1 on each hit and tweened to 0; while above zero further damage is ignored, and
    /// Update feeds it to the shader's _FlashAmount.
    /// </summary>
    private float flashAmount;
    /// <summary>
    /// Rescue candidates used only to pick which way to face; OnSave removes saved ones and a
    /// destroyed entry triggers a rebuild.
    /// </summary>
    private List<Human> humans;
    private bool carrying;
    /// <summary>
    /// When true, Update returns right after the debug keys, so it does no state, timer or facing
    /// updates.
    /// </summary>
    private bool stationary;
    private AltitudeWarning altitudeWarning;
    
	internal void SetStationary(bool stationary)
	{
	    this.stationary = stationary;
	}

	/// <summary>
	/// Needs a MissionManager in the scene, as missionManager is used without a check.
	/// </summary>
	internal int OnTraverseHardRoute()
	{
	    missionManager.LaunchEvent(new MissionEvent(MissionEventType.TRAVERSE_HARD_ROUTE));
	    return GlobalPlayerState.Instance.TraverseHardRoute();
	}

    /// <summary>
    /// Caches the body, tail and the body's x scale, which facing mirrors from, then adds a fresh
    /// AudioSource for hit sounds, routed to the first Default group of the Main mixer loaded from
    /// Resources.
    /// </summary>
    void Awake () {
        RigidBody = GetComponent<Rigidbody2D>();
        state = PlayerState.SPAWNED;
        stateTime = 0;
        choppaBody = transform.FindChild("Body").gameObject;
        bodyScale = choppaBody.transform.localScale.x;
        bodySpriteRenderer = choppaBody.GetComponent<SpriteRenderer>();
        tail = transform.FindChild("Tail");
        originalBodySprite = bodySpriteRenderer.sprite;
        allAnimators = gameObject.GetComponentsInChildren<Animator>();
        audioSource = gameObject.AddComponent<AudioSource>();
        var mixer = Resources.Load("Main") as UnityEngine.Audio.AudioMixer;
        audioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("Default")[0];
        audioSource.volume = 0.65f;
    }

    void Start () {
        levelConfig = FindObjectOfType<LevelConfig>();

        if(levelConfig != null) {
            chopperMinY = levelConfig.chopperMinY;
        }else {
            Debug.LogWarning("Unable to find LevelConfig");
            chopperMinY = -3.5f;
        }
        missionManager = FindObjectOfType<MissionManager>();
        altitudeWarning = FindObjectOfType<AltitudeWarning>();
        helicopterSound = GetComponent<AudioSource>();
        // Every ParticleSystem found in this object's children plays when Smoking starts.
        smokeParticleSystems = GetComponentsInChildren<ParticleSystem>();

        FollowPlayer cam = FindObjectOfType<FollowPlayer>();
        if(cam != null) {
            cam.UpdatePlayer(this);
        }
        // Baseline rank, so the rank-up effect fires only for ranks gained after spawning.
        currentRank = GlobalPlayerState.Instance.GetCurrentRank();

        ladderParent = transform.FindChild("Ladder");
        GameObject last = null;

        // Five segments, plus the selected Choppa's Ladder upgrade when this prefab is the
        // selected chopper; Ladder 2 gives seven.
        int ladderLength = 5;

        if(GlobalPlayerState.Instance.SelectedChoppa.Id == GetComponent<ChoppaPrefabType>().choppaId) {
            ladderLength += GlobalPlayerState.Instance.SelectedChoppa.Ladder;
        }

        for (int i = 0; i < ladderLength; i++)
        {
            GameObject ladder = Instantiate<GameObject>(ladderPrefab);
            ladder.transform.parent = ladderParent;
            HingeJoint2D joint = ladder.GetComponent<HingeJoint2D>();

            // The first segment hangs from the chopper's own body at the Ladder child's position,
            // 0.4 below it; later ones hang from the previous segment, segment i placed i*0.25
            // below, so i=3 sits 0.75 down.
            if(last == null) {
                joint.connectedBody = RigidBody;
                joint.connectedAnchor = (Vector2) ladderParent.localPosition;
                joint.anchor = new Vector2(0, 0.025f);
                ladder.transform.position = ladderParent.position + new Vector3(0,-0.4f,0);

                // Kept so Die can release the ladder from the chopper.
                firstLadderJoint = joint;
            } else {
                joint.connectedBody = last.GetComponent<Rigidbody2D>();
                joint.connectedAnchor = (Vector2) new Vector3(0, -0.025f,0);
                joint.anchor = new Vector2(0, 0.025f);
                ladder.transform.position = ladderParent.position + new Vector3(0, i * -0.25F, 0);
            }

            last = ladder;

            // Only the bottom segment gets the Ladder tag.
            if(i == ladderLength - 1) {
                ladder.tag = "Ladder";
            }
        }

        
        
        // At least one ControlScheme must be enabled: controls is used without a null check here
        // and in Update and FixedUpdate.
        foreach(ControlScheme ctrl in GetComponents<ControlScheme>()) {
            if(ctrl.enabled) {
                controls = ctrl;
                break;
            }
        }

        controls.OnStart();

        health += GlobalPlayerState.Instance.SelectedChoppa.Armor;
        maxHealth = health;
        ArmorIndicator armorIndicator = FindObjectOfType<ArmorIndicator>();
        if(armorIndicator != null) {
            armorIndicator.UpdateArmor(health);
        }

        choppaMaterial = choppaBody.GetComponent<SpriteRenderer>().material;
        UpdateHumanTargets();
    }

    /// <summary>
    /// Snapshot of every Human present at call time; later spawns are picked up only when a
    /// destroyed entry forces a rebuild.
    /// </summary>
    private void UpdateHumanTargets() {
        humans = new List<Human>();
        Human[] humansArray = FindObjectsOfType<Human>();
        foreach(Human human in humansArray) {
            humans.Add(human);
        }
    }

    internal void OnLoseGrip(Human human)
    {
        carrying = false;
    }

    /// <summary>
    /// Ladder pieces, people and Player-layer objects are ignored. Other contacts spawn sparks at
    /// each point; damage follows only above chopperDamageVelocity and after damageImmunityTime,
    /// and every damaging case deals 1.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col) {
        if(col != null && col.gameObject.tag == "Ladder" ||
          col.gameObject.tag == Constants.TAG_PEOPLE || 
          col.gameObject.transform.parent != null && col.gameObject.transform.parent.gameObject.tag == "Ladder" ||
           1 << col.gameObject.layer == LayerMask.GetMask("Player")) {
            return;
        }
        foreach (ContactPoint2D contactPoint in col.contacts)
        {
            Instantiate(sparksParticleSystem, contactPoint.point, Quaternion.identity);
        }
        
        if(col.relativeVelocity.magnitude > chopperDamageVelocity && damageTimer > damageImmunityTime) {
            damageTimer = 0;
            // A Collectible body restarts the immunity window but deals no damage.
            if(col.rigidbody != null) {
                if(col.gameObject.layer == LayerMask.NameToLayer("Collectible")) {
                    return;
                }
                if(col.rigidbody.mass < RigidBody.mass) {
                    TakeDamage(1);
                }else {
                    TakeDamage(1);
                }
            }else {
                TakeDamage(1);
            }
        }
    }

    /// <summary>
    /// Oil particles splash 3 units below the emitter and stall the chopper for one second, except
    /// once dead.
    /// </summary>
    void OnParticleCollision (GameObject other) {
        DebugLog.Log("OnParticleCollision");
        if(state != PlayerState.DEAD) {
            Instantiate(oilSplashParticlePrefab, other.transform.position - (Vector3.up * 3), Quaternion.identity);
            Stalling();
        }
    }

    /// <summary>
    /// Clears carrying and drops the human from the facing targets.
    /// </summary>
    internal void OnSave(Human human)
    {
        carrying = false;
        humans.Remove(human);
    }

    /// <summary>
    /// Worked thresholds with maxHealth 4: the first hit leaves 3/4, no effect; the second leaves
    /// 2/4, starting sparks; the third leaves 1/4, starting smoke; the fourth reaches 0 and
    /// explodes.
    /// </summary>
    public void TakeDamage (int damage) {
        // flashAmount above zero means the last hit was under 0.25 seconds ago.
        if(flashAmount > 0) {
            DebugLog.Log("Choppa flashing, not taking damage");
            return;
        }

        DebugLog.Log("Choppa taking {} damage", damage.ToString());
        audioSource.PlayOneShot( Utils.GetRandom<AudioClip>(hitClips), 1);
        health -= damage;

        ArmorIndicator armorIndicator = FindObjectOfType<ArmorIndicator>();
        if(armorIndicator != null) {
            armorIndicator.UpdateArmor(health);
        }
        
        float percentageOfHealth = (float)health/(float)maxHealth;

        if(percentageOfHealth < 0.5f) {
            Smoking();
        }
        if(percentageOfHealth < 0.75f) {
            StartSparks();
        }
        
        if(health <= 0) {
            Die();
        }

        flashAmount = 1;

        // DOTween eases flashAmount from 1 to 0 over 0.25 seconds, which ends the damage lock.
        DOTween.To( ()=> flashAmount, x=> flashAmount = x, 0, 0.25f);
    }

    public void TakeDamage () {
        TakeDamage(1);
    }
    /// <summary>
    /// Marks carrying, so Update turns toward the Raft, and reports whether the grabbed human was
    /// submerged.
    /// </summary>
    internal void OnGrab(Human human)
    {
        GetComponent<Talker>().SaySlogan();
        Dictionary<string, object> eventData = new Dictionary<string, object >();
        eventData.Add("submerged", human.submerged);

        missionManager.LaunchEvent(new MissionEvent(MissionEventType.PERSON_GRAB, eventData));


        carrying = true;
    }

	internal void OnPersonDamage(Human human)
	{
        GetComponent<Talker>().SaySorry();
        missionManager.LaunchEvent(new MissionEvent(MissionEventType.PERSON_DAMAGE));
	}

	/// <summary>
	/// FixedUpdate calls this on every step below chopperMinY, so several coroutines may run; Die
	/// returns once DEAD, so only the first to finish acts.
	/// </summary>
	public void Drown() {
        StartCoroutine(DrownDelay());
	}

    IEnumerator DrownDelay() {
        Stalling();
        yield return new WaitForSeconds(1);
        Die(false);
        yield return null;
    }

    public void Die() {
        Die(true);
    }

    /// <summary>
    /// Flags animators, then turns the ladder and body into unparented wreckage with their own
    /// physics so they outlive this object. The body keeps only its child named Rudolf, LevelConfig
    /// runs its tutorial death or continue flow, and the rotor pitch fades to 0 over five seconds
    /// before the chopper object is destroyed.
    /// </summary>
    public void Die(bool explode) {
        if (state == PlayerState.DEAD)
        {
            return;
        }

        foreach(Animator animator in allAnimators) {
            animator.SetBool("Dead", true);
        }

        if(explode) {
            ExplosionEffect();
        }

        state = PlayerState.DEAD;

        int wreckage = LayerMask.NameToLayer("Wreckage");
        ladderParent.parent = null;
        firstLadderJoint.enabled = false;
        ladderParent.gameObject.layer = wreckage;
        ladderParent.gameObject.tag = "Untagged";
        foreach(Transform child in ladderParent) {
            child.gameObject.tag = "Untagged";
            child.gameObject.layer = wreckage;
        }

        choppaBody.transform.parent = null;

        choppaBody.layer = wreckage;
        choppaBody.tag = "Untagged";
        // The body gets its own Rigidbody2D with the chopper's mass, since it no longer rides on
        // the chopper's.
        Rigidbody2D bodyRigidBody = choppaBody.AddComponent<Rigidbody2D>();
        bodyRigidBody.mass = RigidBody.mass;

        List<GameObject> children = new List<GameObject>();
        foreach(Transform child in choppaBody.transform) {
            children.Add(child.gameObject);
        }

        foreach(GameObject child in children) {
            if(child.name == "Rudolf") {
                continue;
            }
            Destroy(child);
        }

        if(levelConfig != null) {
            if(FindObjectOfType<TutorialScene>()) {
                levelConfig.StartCoroutine(levelConfig.DieTutorial());
            }else {
                levelConfig.StartCoroutine(levelConfig.Continue());
            }
        }
        // OnComplete calls this class's parameterless Destroy, which removes the whole chopper
        // object.
        helicopterSound.DOPitch(0, 5f).OnComplete(Destroy);
        
        
        GetComponent<TrailRenderer>().enabled = false;

        StatsUtil.AddInt(StatsUtil.Stat.DEATHS);
    }

    public void Destroy() {
        Destroy(gameObject);
    }

    private void ExplosionEffect () {
        Smoking();
        Instantiate(explosionParticlePrefab, transform.position, Quaternion.identity);
    }

    public void StartSparks() {
        this.sparks = true;
    }

    /// <summary>
    /// Starts the smoke effect once; later calls return early after smoking is set.
    /// </summary>
    public void Smoking() {
        if(smoking) {
            return;
        }
        foreach(ParticleSystem system in smokeParticleSystems) {
            smoking = true;
            system.Play();
        }
    }

    IEnumerator Restart() {
        yield return new WaitForSeconds(2);
        Application.LoadLevel(Application.loadedLevelName);
    }

	/// <summary>
	/// R and D trigger damage and death only in debug builds running in the editor.
	/// </summary>
	void Update () {

        if(Application.isEditor && Debug.isDebugBuild) {
            if(Input.GetKeyDown(KeyCode.R)) {
                TakeDamage(1);
            }   

            if(Input.GetKeyDown(KeyCode.D)) {
                Die(true);
            }
        }

        if(stationary) {
            return;
        }

        // Timers advance before the STARTING_UP and DEAD checks, so the damage flash keeps
        // rendering in both.
        stateTime += Time.deltaTime;
        damageTimer += Time.deltaTime;
        if(choppaMaterial != null) {
            choppaMaterial.SetFloat("_FlashAmount", flashAmount);
        }

        if(levelConfig != null && levelConfig.levelState == LevelConfig.LevelState.STARTING_UP) {
            return;
        }

        if(state == PlayerState.DEAD) {
            return;
        }

        int currentRank = GlobalPlayerState.Instance.GetCurrentRank();
        if(currentRank > this.currentRank) {
            GameObject rankUpParticle = Instantiate(rankUpParticlePrefab);
            rankUpParticle.transform.position = transform.position;
            rankUpParticle.transform.parent = transform;
            this.currentRank = currentRank;
        }

        Transform target;
        bool humanTarget = false;
        // Not carrying: face the nearest human; a destroyed entry rebuilds the list and stops the
        // scan, leaving the nearest among earlier entries or the chopper itself. Carrying or no
        // humans: face a Raft, looked up each frame until found and then cached.
        if(humans.Count > 0 && !carrying) {
            Human closestHuman = null;
            float closestDistance = float.MaxValue;

            for(int i = 0; i < humans.Count; i ++) {
                Human human = humans[i];
                if(human == null) {
                    UpdateHumanTargets();
                    break;
                }
                float distance = Vector3.Distance(human.transform.position, transform.position);
                if(distance < closestDistance) {
                    closestHuman = human;
                    closestDistance = distance;
                }
            }

            target = closestHuman != null ? closestHuman.transform : transform;
            humanTarget = true;
        }else {
            if(raft == null) {
                raft = GameObject.FindGameObjectWithTag("Raft");
            }

            if(raft != null) {
                target = raft.transform;    
            }else {
                target = transform;
            }
        }

        Vector3 targetPosition = target.position;
        Vector3 targetScale = choppaBody.transform.localScale;
        // The flip needs the target more than one unit to either side, so a target directly below
        // does not make the body flicker.
        if(targetPosition.x < transform.position.x - 1 && !isFlipped) {
            isFlipped = true;
            targetScale.x = bodyScale * (humanTarget ? -1 : -1);
        }else if(targetPosition.x > transform.position.x + 1  && isFlipped) {
            isFlipped = false;
            targetScale.x = bodyScale * (humanTarget ? 1 : 1);
        }
        choppaBody.transform.localScale = targetScale;

        // Held input moves; the first move from SPAWNED also starts music for the oil rig, desert
        // and survival levels, except in tutorials or while kinematic. Release returns to IDLE,
        // except from SPAWNED or STALLING.
        if(Camera.main != null && controls.ReadControls() && state != PlayerState.STALLING /*  on press */) {
            if(state == PlayerState.SPAWNED && MusicPlayer.Instance != null && levelConfig != null && !RigidBody.isKinematic && FindObjectOfType<TutorialScene>() == null) {
                switch(levelConfig.level) {
                    case LevelConfig.Level.OIL_RIG:
                        MusicPlayer.Instance.StartMusic();
                        break;
                    case LevelConfig.Level.DESERT:
                        MusicPlayer.Instance.StartDesertMusic();
                        break;
                    case LevelConfig.Level.SURVIVAL:
                        MusicPlayer.Instance.StartSurvivalMusic();
                        break;
                }
            }
            Moving();
        }else if(state != PlayerState.SPAWNED && state != PlayerState.STALLING) { /* on release */
            Idle();
        }
        

        // eulerAngles.z runs from 0 to 360. Forward: reaching 80 to 90 arms it, dropping below 80
        // cancels, passing 355 completes. Backward: reaching 260 to 270 arms it, rising above 270
        // cancels, dropping below 5 completes. Each completion raises SOMERSAULT.
        if(transform.eulerAngles.z > 80 && transform.eulerAngles.z < 90 && !doingSomeraultForward && !doingSomersaultBackward) {
            doingSomeraultForward = true;
            doingSomersaultBackward = false;
        }else if(transform.eulerAngles.z < 80 && doingSomeraultForward) {
            doingSomeraultForward = false;
        }else if(transform.eulerAngles.z > 355 && doingSomeraultForward) {
            doingSomeraultForward = false;
            doingSomersaultBackward = false;
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.SOMERSAULT));
        }else if(transform.eulerAngles.z < 270 && transform.eulerAngles.z > 260 && !doingSomersaultBackward && !doingSomeraultForward) {
            doingSomersaultBackward = true;
            doingSomeraultForward = false;
        }else if(transform.eulerAngles.z > 270 && doingSomersaultBackward) {
            doingSomersaultBackward = false;
        }else if(transform.eulerAngles.z < 5 && doingSomersaultBackward) {
            doingSomersaultBackward = false;
            doingSomeraultForward = false;
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.SOMERSAULT));
        }

        // STALLING ends only here; each Stalling call resets stateTime.
        if(state == PlayerState.STALLING && stateTime > stallAmount) {
            Idle();
        }
    }

    /// <summary>
    /// The first move starts the rotor loop; later ones raise its pitch to 1.2.
    /// </summary>
    private void Moving() {
        state = PlayerState.MOVING;

        
        if(helicopterSound.isPlaying) {
            helicopterSound.DOPitch(1.2f, 0.5f);
        }else {
            
            helicopterSound.Play();
        }
    }

    /// <summary>
    /// Pitch goes back to 1 only when it is off by more than 0.01.
    /// </summary>
    private void Idle() {
        state = PlayerState.IDLE;
        stateTime = 0;

        if(Mathf.Abs(helicopterSound.pitch - 1) > 0.01f) {
            helicopterSound.DOPitch(1, 0.5f);
        }
    }

	/// <summary>
	/// Warning priority: stalling, then within one unit of the ceiling, above 9 with the default
	/// 10, else cleared.
	/// </summary>
	void FixedUpdate() {
        if(state == PlayerState.DEAD) {
            return;
        }
        if(altitudeWarning) {
            if(state == PlayerState.STALLING) {
               altitudeWarning.StallingAlert();
            }else if(transform.position.y > (chopperMaxY - 1)) {
                altitudeWarning.AltitudeAlert();
            }else {
                altitudeWarning.DisableAlert();
            }
        }
        //CHOPPA TOO HIGH
        if(transform.position.y > chopperMaxY) {
            // Every step above the ceiling restarts a 0.25 s stall, so control returns a quarter
            // second after dropping back below it.
            Stalling(0.25f);
        }

        //CHOPPA TOO LOW
        if(transform.position.y < chopperMinY) {
            Drown();
        }

        // Movement is delegated to the control scheme on every step until death, stalling
        // included.
        controls.MovePlayer();
	}

    public bool IsDead() {
        return state == PlayerState.DEAD;
    }

    private void Stalling() {
        Stalling(1);
    }

    /// <summary>
    /// stateTime and stallAmount are set even without a body, but state changes only while
    /// choppaBody exists.
    /// </summary>
    private void Stalling(float stallAmount) {
        if(choppaBody) {
            state = PlayerState.STALLING;
        }
        
        stateTime = 0;
        this.stallAmount = stallAmount;
        helicopterSound.DOPitch(0.5f, 0.5f);
    }

    public bool IsCarrying()
    {
        return carrying;
    }

    /// <summary>
    /// Ignored while already stalling or for choppers that are not EMPVulnerable; otherwise a
    /// one-second stall with a camera shake.
    /// </summary>
    public void ApplyEmpEffect() {
        if(state == PlayerState.STALLING) {
            return;
        }

        Choppa selectedChoppa = GlobalPlayerState.Instance.SelectedChoppa;
        if(!selectedChoppa.EMPVulnerable) {
            return;
        }

        Stalling();
        
        FollowPlayer cam = GameObject.FindObjectOfType<FollowPlayer>();
        if(cam != null) {
            cam.DoScreenShake(0.038f);
        }
    }
}
