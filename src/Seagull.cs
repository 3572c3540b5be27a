/*
 * Runs a seagull through a small state machine driven by Update. It sleeps and yells now and then
 * until the player comes within seagullAttackDistance. It then turns toward the player and is
 * pushed once toward them. After 4 idle seconds it sleeps again, reporting a survived attack to
 * the MissionManager at most once. An explosion moves it to NEUTRALIZED, which matches no branch
 * in Update, so it stops acting. Collisions play hit sounds, limited by a one-second cooldown.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Seagull : MonoBehaviour {

	public enum SeagullState {SLEEP, ATTACK, NEUTRALIZED, IDLE}

	public AudioClip attackSound;
	public AudioClip idleSound;
	public AudioClip[] hitSounds;

	public GameObject featherParticlePrefab;

	private Animator animator;
	private AudioSource audioSource;

	private SeagullState state;

	private float stateTime;

	private bool facingRight;
	public float seagullAttackDistance = 5;
	public float seagullAttackForce = 5;

	private bool jumpRight;

	private MissionManager missionManager;

	private bool survived;

	private PlayerLogic player;

	private Rigidbody2D rb;

	private float nextYell;

	private float collisionCooldownTimer;
    private float collisionCooldown = 1;

	void Awake () {
		animator = GetComponent<Animator>();
		audioSource = Utils.AddPositionalAudioSource(gameObject);
		missionManager = FindObjectOfType<MissionManager>();
		UpdatePlayer ();
		// Random.Range with ints excludes the upper bound, so the first yell is due at a stateTime
		// of 6 to 11 seconds.
		nextYell = Random.Range(6, 12);
		rb = GetComponent<Rigidbody2D> ();
		Sleep();
	}

	/// <summary>
	/// Looks the player up again whenever the cached one is missing or dead, so a respawned player
	/// is picked up.
	/// </summary>
	private void UpdatePlayer(){
		if (player == null || player.IsDead ()) {
			player = FindObjectOfType<PlayerLogic>();
		}
	}
	
	void Update () {
		if (!LevelConfig.IsRunning ()) {
			return;
		}

		if (collisionCooldownTimer > 0) {
			collisionCooldownTimer -= Time.deltaTime;
		}

		UpdatePlayer ();
		if (player == null) {
			return;
		}

        Transform playerTransform = player.transform;

        stateTime += Time.deltaTime;

		if(state == SeagullState.SLEEP){
			// It yells only when nothing else is playing, and the next yell is scheduled 6 to 11
			// seconds later.
			if(stateTime > nextYell && (!audioSource.isPlaying)){
				audioSource.PlayOneShot(idleSound);
				nextYell = stateTime + Random.Range(6, 12);
			}
			float dist = Vector3.Distance(playerTransform.position, transform.position);
			if(dist < seagullAttackDistance){
				Attack();
				// jumpRight is true when the player is to the seagull's right. Flip runs only when
				// the facing direction differs from the jump direction.
				jumpRight = (transform.position.x - playerTransform.position.x) < 0;
				if((!facingRight && jumpRight) || (facingRight && !jumpRight)){
					Flip();
				}
			}
			return;
		}

		if(state == SeagullState.ATTACK){
			// ATTACK lasts a single Update before Idle, so this force is applied once. With a
			// force of 5, the jump is (±5, 5).
			Vector3 jumpVector = new Vector3 { x = jumpRight ? 1 : -1, y = 1 };
			GetComponent<Rigidbody2D>().AddForce(jumpVector * seagullAttackForce);
			Idle();
			return;
		}

        if (state == SeagullState.IDLE && stateTime > 4)
        {
            // The survived flag limits the SEAGULL_ATTACK_SURVIVED event to one per seagull, and
            // it is sent only if the player is alive.
            if (missionManager != null && !survived && !FindObjectOfType<PlayerLogic>().IsDead())
            {
                survived = true;
                missionManager.LaunchEvent(new MissionEvent(MissionEventType.SEAGULL_ATTACK_SURVIVED));
            }
            // Sleep leaves stateTime running, so it stays comparable with the nextYell value set
            // earlier.
            Sleep();
            animator.SetTrigger("idle");
        }
	}

	void Sleep(){
		state = SeagullState.SLEEP;
	}

	void Attack(){
		state = SeagullState.ATTACK;
		animator.SetTrigger ("fly");
		stateTime = 0;
		audioSource.Stop ();
		audioSource.PlayOneShot (attackSound);
		transform.rotation = Quaternion.identity;
	}

	void Idle(){
		state = SeagullState.IDLE;
		stateTime = 0;
	}

	void Neutralize(){
		if (state != SeagullState.NEUTRALIZED) {
			state = SeagullState.NEUTRALIZED;
			animator.SetTrigger ("burn");
			stateTime = 0;
			MissionManager.Event (new MissionEvent (MissionEventType.NEUTRALIZE_SEAGULL));
			GetComponent<Rigidbody2D> ().freezeRotation = false;
		}
	}

	public void OnCollisionEnter2D(Collision2D collision)
	{
		// The cooldown counts down in Update only while the level runs. Collisions in the
		// following second play no sound and spawn no feathers.
		if (collisionCooldownTimer <= 0) {
			collisionCooldownTimer = collisionCooldown;
			audioSource.Stop ();
			audioSource.clip = Utils.GetRandom(hitSounds);
			audioSource.Play ();

			// Only hits from non-trigger colliders spawn feathers.
			if (!collision.collider.isTrigger) {
				UnityEngine.Object.Instantiate(featherParticlePrefab, transform.position, Quaternion.identity);
			}
		}
	}

	public void ApplyExplosionEffect() {
		Neutralize ();
	}

	private void Flip(){
		facingRight = !facingRight;

		// Negating the x scale mirrors the sprite and its children.
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

}
