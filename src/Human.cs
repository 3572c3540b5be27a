/*
 * Drives one rescuable person. On start it picks a random look whose data lists the current level.
 * Each physics step it plays drowning, falling and hey voice lines, checks the ground below, and
 * switches between running, idling and covering based on where the player is. Touching a Ladder
 * object fixes the person to it with a hinge joint whose break strength grows with the selected
 * chopper's Ladder value; Update notices when that joint is gone and reports the lost grip to
 * PlayerLogic. Sea triggers track whether the body and head are under water, hard hits are
 * reported as damage, and OnSave parents the person to a raft, removes its physics body and marks
 * it SAVED. All state changes go through SetState, which resets stateTime and fires the matching
 * animator trigger.
 */
using CydeVik.Log;
using System;
using UnityEngine;

public class Human : MonoBehaviour
{
    private HingeJoint2D joint;
    private AudioSource audioSource;
    private AudioSource screamAudioSource;
    private Animator animator;
    private GameObject player;
    private Transform groundCheck;
    private Rigidbody2D body;
    public bool submerged;
    public bool hasBeenSubmerged;
    /// <summary>
    /// Seconds since the last SetState call, advanced in FixedUpdate; OnCollisionEnter2D only turns
    /// a ladder contact into a grab once this exceeds grabTime.
    /// </summary>
    private float stateTime;
    /// <summary>
    /// Minimum time in the current state before a ladder contact can become a grab.
    /// </summary>
    private float grabTime = 0.5f;
    private float grabForce = 5400f;
    /// <summary>
    /// Added to grabForce once per point of the selected chopper's Ladder value, e.g. Ladder 2
    /// gives 5400 + 2 * 1800 = 9000 as the joint's breakForce.
    /// </summary>
    private float grabForceIncrease = 1800f;
    public float screamCooldown = 10f;
    /// <summary>
    /// Counts down in FixedUpdate; while above zero the falling and sawblade screams are held back,
    /// and each of them resets it to screamCooldown.
    /// </summary>
    private float screamCooldownTimer;
    private GameObject sawbladeRags;
    private LevelConfig levelConfig;
    private System.Random random;
    /// <summary>
    /// Seconds until the next hey line may start; it only counts down while YellHey is called, that
    /// is while the player is within 10 units.
    /// </summary>
    private float yellCounter;
    private Transform head;
    /// <summary>
    /// Set only from OnTriggerStay2D while inside the sea and not saved; drives the drowning clip
    /// loop in FixedUpdate.
    /// </summary>
    private bool headSubmerged;
    public AudioClip drownClip;

    /// <summary>
    /// DROWNING marks that the voice source holds a drowning clip, so FixedUpdate can stop it once
    /// the head is out of the water without cutting other lines.
    /// </summary>
    private SoundState soundState;

    private RaycastHit2D grounded;
    public LayerMask groundCheckMask;

    private enum SoundState
    {
        QUIET, SCREAMING, HEY, PAIN, DROWNING
    }

    public enum HumanState
    {
        IDLE, RUN, COVER, GRAB, SAVED
    }

    public enum HumanType {
        BASIC_GREEN, BASIC_BLUE, BASIC_RED, VIP, WOMAN_RED, WOMAN_GREEN, WOMAN_BLUE, WOMAN_WORKER_BLUE, WORKER_BLUE,
        MIDDLE_EASTERN_MAN_WHITE, MIDDLE_EASTERN_MAN_RED, MIDDLE_EASTERN_WOMAN_BLUE, MIDDLE_EASTERN_WOMAN_RED, CHRISTMAS_SANTA
    }

    [Serializable]
    public class HumanData {
        /// <summary>
        /// Compared against the randomly rolled HumanType in RandomizeHumanType.
        /// </summary>
        public HumanType type;
        public String spriteSheetName;
        public AudioClip[] screamClips;
        public AudioClip[] hitClips;
        public AudioClip[] heyClips;
        public AudioClip[] safeClips;
        public AudioClip[] drownClips;

        /// <summary>
        /// Levels where this look may appear; with no LevelConfig in the scene any entry qualifies,
        /// but an empty array never does.
        /// </summary>
        public LevelConfig.Level[] appearsInLevels;
    }

    /// <summary>
    /// Needs at least one entry, because RandomizeHumanType falls back to element 0 when nothing
    /// has been selected.
    /// </summary>
    public HumanData[] humanData = null;

    public HumanData selectedHumanData = null;

	public AudioClip[] grabClips;
    public HumanType type;
    public HumanState state = HumanState.IDLE;

    private void Start()
    {
        // levelConfig and random must be set before RandomizeHumanType runs, since it rolls with
        // random and filters by levelConfig.level.
        levelConfig = FindObjectOfType<LevelConfig>();
        random = new System.Random();

        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        groundCheck = transform.FindChild("GroundCheck");

		sawbladeRags = transform.FindChild ("SawbladeRags").gameObject;
        sawbladeRags.SetActive(false);

        // random the human vertex color thing 
        RandomizeHumanType();

        body = GetComponent<Rigidbody2D>();

        // Screams, hey, drowning, safe and hit sounds go through this separate positional source,
        // while audioSource plays the grab sounds.
        screamAudioSource = Utils.AddPositionalAudioSource(gameObject);
        screamAudioSource.volume = 0.5f;

        // Integer Range excludes its upper bound, so the first hey can come after 1, 2 or 3
        // seconds near the player.
        yellCounter = UnityEngine.Random.Range(1, 4);

        // Position tested by OnTriggerStay2D to decide whether the head is under water.
        head = transform.FindChild("Head");
    }

    /// <summary>
    /// Rolls any HumanType uniformly, then forces CHRISTMAS_SANTA or forbids it depending on
    /// whether a child DisableByDateRange reports its range as active. The matching HumanData is
    /// taken, and the roll repeats by recursion until the chosen data lists the current level; only
    /// then is its sprite sheet handed to ReSkinAnimation.
    /// </summary>
    private void RandomizeHumanType()
    {
        Array values = Enum.GetValues(typeof(HumanType));

        type = (HumanType)values.GetValue(random.Next(values.Length));

        DisableByDateRange range = GetComponentInChildren<DisableByDateRange>();
        if (range != null && range.IsDateRangeActive())
        {
            type = HumanType.CHRISTMAS_SANTA;
        }
        else if (range == null || !range.IsDateRangeActive())
        {
            // Outside the active range a SANTA roll is discarded and the whole selection restarts.
            if (type == HumanType.CHRISTMAS_SANTA)
            {
                RandomizeHumanType();
                return;
            }
        }

        foreach (HumanData data in humanData)
        {
            if (data.type == type)
            {
                selectedHumanData = data;
                break;
            }
        }

        if (selectedHumanData == null)
        {
            DebugLog.Log("no data found using default");
            selectedHumanData = humanData[0];
        }

        bool include = false;

        foreach (LevelConfig.Level l in selectedHumanData.appearsInLevels)
        {
            // A missing LevelConfig accepts the first listed level, so the look is used whenever
            // its level list is not empty.
            if (levelConfig == null || l == levelConfig.level)
            {
                include = true;
                break;
            }
        }

        if (!include)
        {
            RandomizeHumanType();
        }
        else
        {
            // ReSkinAnimation receives the chosen sheet name only after the level check has
            // passed.
            transform.GetComponent<ReSkinAnimation>().spriteSheetName = selectedHumanData.spriteSheetName;
        }
    }

    private void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate returns the fixed step, so stateTime and the cooldown
        // advance by the physics step length.
        stateTime += Time.deltaTime;

        if (screamCooldownTimer > 0)
        {
            screamCooldownTimer -= Time.deltaTime;
        }

        // The drowning clip is restarted each time it ends while the head stays under, which makes
        // it loop without AudioSource.loop.
        if (headSubmerged && !screamAudioSource.isPlaying)
        {
            screamAudioSource.clip = selectedHumanData.drownClips.GetRandom();
            screamAudioSource.Play();
            soundState = SoundState.DROWNING;
        }
        else if (!headSubmerged && soundState == SoundState.DROWNING)
        {
            screamAudioSource.Stop();
            soundState = SoundState.QUIET;
        }
        

        // falling fast
        if ((body != null && body.velocity.magnitude > 15.0f && !submerged && !screamAudioSource.isPlaying) || (body != null && body.velocity.magnitude > 7.0f && state != HumanState.GRAB && !submerged && !screamAudioSource.isPlaying))
        {
            // A scream needs speed above 15, or above 7 when not grabbing, plus being out of the
            // water and the voice source idle; e.g. swinging on the ladder at 10 stays quiet while
            // falling free at 10 screams. After OnSave destroys the Rigidbody2D, body compares
            // equal to null and this check is skipped.
            if (screamCooldownTimer <= 0)
            {
                screamAudioSource.clip = selectedHumanData.screamClips.GetRandom();
                screamAudioSource.Play();
                soundState = SoundState.SCREAMING;
                screamCooldownTimer = screamCooldown;
            }
        }

        if (player == null)
        {
            // The player is looked up by tag until found; without one the person neither checks
            // the ground nor changes state.
            player = GameObject.FindWithTag("Player");
        }

        if (player == null)
        {
            return;
        }

        // Linecast from the body's origin to the GroundCheck child against groundCheckMask;
        // OnCollisionEnter2D also reads this hit for the mid-air grab achievement.
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, groundCheckMask);

        // A person in the air that is neither grabbing nor saved switches to RUN.
        if (state != HumanState.GRAB && state != HumanState.SAVED && !grounded)
        {
            Run();
        }
        else
        {
            if (state != HumanState.GRAB && state != HumanState.SAVED)
            {
                // Faces the player by mirroring X scale: at or to the right of the player the
                // scale becomes -5, to the left +5.
                if ((transform.position.x - player.transform.position.x) >= 0.0f)
                {
                    transform.localScale = new Vector3(-5.0f, transform.localScale.y, transform.localScale.z);
                }
                else
                {
                    transform.localScale = new Vector3(5.0f, transform.localScale.y, transform.localScale.z);
                }

                // Within 10 units the hey timer runs, and within 7 the person covers; e.g. at 8
                // units it yells when due and idles, at 5 it yells and covers.
                if (Vector3.Distance(transform.position, player.transform.position) < 10)
                {
                    YellHey();
                }

                if (Vector3.Distance(transform.position, player.transform.position) < 7)
                {
                    Cover();
                }
                else
                {
                    Idle();
                }
            }
        }
    }

    /// <summary>
    /// Plays a hey clip only when the voice source is free and the counter has run out, then waits
    /// 5 to 10 whole seconds before the next one. The counter keeps falling below zero while
    /// another line plays, so the hey follows as soon as the source is free.
    /// </summary>
    private void YellHey()
    {
        if (!screamAudioSource.isPlaying && yellCounter <= 0)
        {
            screamAudioSource.clip = selectedHumanData.heyClips.GetRandom();
            screamAudioSource.Play();
            yellCounter = UnityEngine.Random.Range(5, 11);
        }

        yellCounter -= Time.fixedDeltaTime;
    }

    private void Update()
    {
        // grab is broken
        if (state == HumanState.GRAB && joint == null)
        {
            // A destroyed joint compares equal to null, so this runs once the hinge breaks or is
            // removed by LetGo without a state change, as in ApplyExplosionEffect. Idle moves the
            // state off GRAB, so the loss is reported only once. OnSave avoids this path by
            // setting SAVED in the same call as LetGo.
            Idle();

            PlayerLogic playerLogic = FindObjectOfType<PlayerLogic>();

            if (playerLogic != null)
            {
                playerLogic.OnLoseGrip(this);
            }
        }
    }

    /// <summary>
    /// A Ladder contact becomes a grab only if the person is neither grabbing nor saved and has
    /// spent more than grabTime in its current state. Every other contact, except one with a
    /// non-Ladder child of a Ladder, counts as damage when the relative speed exceeds 4, unless the
    /// person is saved.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ladder" && state != HumanState.GRAB && state != HumanState.SAVED && stateTime > grabTime)
        {
            var y = GetComponent<Rigidbody2D>().velocity.y;

            // Moving vertically faster than 0.1 while out of the water and off the ground counts
            // as a mid-air catch for the achievement.
            if (Mathf.Abs(y) > 0.1f && !submerged && !grounded)
            {
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.IM_WALKING_IN_THE_AIR);
            }

            Grab();

            joint = gameObject.AddComponent<HingeJoint2D>();
            joint.connectedBody = col.gameObject.GetComponent<Rigidbody2D>();

            // Both anchors at the local origins pin the person's pivot to the ladder's pivot,
            // leaving it free to swing around that point.
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedAnchor = new Vector2(0, 0);
            joint.anchor = new Vector2(0, 0);
            // Break strength scales with the chopper's Ladder upgrade: Ladder 0 gives 5400, Ladder
            // 3 gives 5400 + 5400 = 10800.
            joint.breakForce = grabForce + grabForceIncrease * GlobalPlayerState.Instance.SelectedChoppa.Ladder;

            PlayerLogic logic = col.gameObject.GetComponentInParent<PlayerLogic>();

            if (logic != null)
            {
                // Only the PlayerLogic above this ladder is told of the grab; the damage,
                // lost-grip and save reports use the first PlayerLogic found in the scene.
                logic.OnGrab(this);
            }

            PlayGrab();
        }
        else
        {
            // Hitting a differently tagged child of a Ladder, rather than the Ladder itself, is
            // ignored entirely.
            if (col.gameObject.transform.parent != null && col.gameObject.transform.parent.tag == "Ladder" && col.gameObject.tag != "Ladder")
            {
                return; 
            }

            // relativeVelocity is the closing speed of both bodies, so a person at rest struck by
            // something moving at 5 is damaged too.
            var mag = col.relativeVelocity.magnitude;

            if (mag > 4.0f && state != HumanState.SAVED)
            {
                Damage();
            }
        }
    }

    private void PlayGrab()
    {
        audioSource.clip = Utils.GetRandom<AudioClip>(grabClips);
        audioSource.Play();
    }

    /// <summary>
    /// Plays a hit sound when an AudioSource component exists, then reports the damage to the
    /// scene's PlayerLogic if there is one.
    /// </summary>
    private void Damage()
    {
        if (audioSource != null)
        {
            SayOuch();
        }

        PlayerLogic logic = GameObject.FindObjectOfType<PlayerLogic>();

        if (logic != null)
        {
            logic.OnPersonDamage(this);
        }
    }

    private void SayOuch()
    {
        var volume = 1;
        // Stopping first cuts any scream or drowning clip so the hit sound stands alone;
        // PlayOneShot does not replace the source's clip.
        screamAudioSource.Stop();
        screamAudioSource.PlayOneShot(Utils.GetRandom<AudioClip>(selectedHumanData.hitClips), volume);
    }

    /// <summary>
    /// Entering a Sea trigger sets both water flags; hasBeenSubmerged is not cleared here and later
    /// decides the BAYWATCH achievement in OnSave.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Sea"))
        {

            // saved humans should not keep on screaming

            if (state != HumanState.SAVED)
            {
                screamAudioSource.Stop();
            }

            submerged = true;
            hasBeenSubmerged = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Sea"))
        {
            submerged = false;
        }
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Sea") && state != HumanState.SAVED)
        {

            // Bounds is a struct copy, so moving its centre to z 0 affects only this test and
            // compares the head against the sea's area at depth 0 rather than at the collider's
            // own z.
            Bounds b = collision.bounds;

            b.center = new Vector3(b.center.x, b.center.y, 0);

            if (b.Contains(head.transform.position))
            {
                headSubmerged = true;
            } else
            {
                headSubmerged = false;
            }
        }


    }

    /// <summary>
    /// Called with the raft that caught the person. LetGo and Save run together, so Update sees
    /// SAVED rather than GRAB with no joint. The Rigidbody2D is destroyed and the transform is
    /// parented to the raft at its x and y, one unit further on z, so the person rides along with
    /// it.
    /// </summary>
    public void OnSave(GameObject raft)
    {
        if (state != HumanState.GRAB)
        {
            // Reaching the raft without hanging from the ladder earns THREE_POINTER.
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.THREE_POINTER);
        }

        LetGo();

        Save();

        Destroy(GetComponent<Rigidbody2D>());

        var oldPosition = transform.position;
        oldPosition.y = raft.transform.position.y;
        oldPosition.x = raft.transform.position.x;
        oldPosition.z = raft.transform.position.z + 1.0f;
        transform.position = oldPosition;
        transform.parent = raft.transform;
        tag = "Untagged";

        headSubmerged = false;
        // headSubmerged cannot be set again once SAVED, since OnTriggerStay2D skips saved people.
        // QUIET keeps FixedUpdate from stopping the safe clip as if it were a drowning one.
        soundState = SoundState.QUIET;
        screamAudioSource.clip = selectedHumanData.safeClips.GetRandom();
        screamAudioSource.Play();

        state = HumanState.SAVED;

        PlayerLogic logic = GameObject.FindObjectOfType<PlayerLogic>();
        logic.OnSave(this);

        if (hasBeenSubmerged)
        {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.BAYWATCH);
        }


    }

    private void LetGo()
    {
        if (joint != null)
        {
            Destroy(joint);
        }
    }

    public void Run()
    {
        if (state != HumanState.RUN)
        {
            SetState(HumanState.RUN);
        }
    }

    /// <summary>
    /// Every transition resets stateTime and fires an animator trigger named after the state in
    /// lower case, e.g. COVER fires "cover". The public wrappers below skip the call when already
    /// in that state, so the timer and trigger are not reset every frame.
    /// </summary>
    private void SetState(HumanState state)
    {
        stateTime = 0;
        this.state = state;
        animator.SetTrigger(state.ToString().ToLower());
    }

    public void Cover()
    {
        if (state != HumanState.COVER)
        {
            SetState(HumanState.COVER);
        }
    }

    public void Idle()
    {
        if (state != HumanState.IDLE)
        {
            SetState(HumanState.IDLE);
        }
    }

    public void Grab()
    {
        if (state != HumanState.GRAB)
        {
            SetState(HumanState.GRAB);
        }
    }

    public void Save()
    {
        if (state != HumanState.SAVED)
        {
            SetState(HumanState.SAVED);
        }
    }

    /// <summary>
    /// Releases the ladder without changing state, so the next Update sees GRAB with no joint and
    /// reports the lost grip.
    /// </summary>
    public void ApplyExplosionEffect()
    {
        LetGo();

        MissionManager.Event(new MissionEvent(MissionEventType.PERSON_BURN));
    }

    public void ApplyBurnedEffect()
    {
        MissionManager.Event(new MissionEvent(MissionEventType.PERSON_BURN));
    }

    public void ApplySawbladeEffect()
    {
		// The rags show on every hit, while the scream shares screamCooldown with the falling
		// scream.
		sawbladeRags.SetActive (true);
        if (screamCooldownTimer <= 0)
        {
            screamAudioSource.clip = selectedHumanData.screamClips.GetRandom();
            screamAudioSource.Play();
            soundState = SoundState.SCREAMING;
            screamCooldownTimer = screamCooldown;
        }

	}
}
