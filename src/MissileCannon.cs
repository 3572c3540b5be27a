/*
 * Runs a turret whose barrel is swung by a HingeJoint2D motor. Start enters SPAWNED, then either
 * goes straight to IDLE or, with randomizeAngle, waits a random delay before enabling the motor
 * and reloading. While the level runs, a player inside the trigger makes an IDLE cannon Attack. An
 * attack fires missiles in a timed volley and then RELOADs, and FixedUpdate returns it to IDLE
 * after reloadTime. FixedUpdate also reverses the barrel motor at joint limits or when the barrel
 * stalls. The flashing light's colour follows the state.
 */
using UnityEngine;

public class MissileCannon : MonoBehaviour {
	public int missileCount;
	public AudioClip[] launchClips;

	private Transform barrel;
	public GameObject missilePrefab;

	public MissileCannonState state = MissileCannonState.IDLE;
	public float reloadTime;
	private float stateTime = 0f;
	private Color idleLightColor = Color.green;
	private Color attackLightColor = Color.red;
	private Color reloadLightColor = Color.yellow;
	
	private ParticleSystem flashingLight;
    private Transform missileSpawnPoint1;
    private Transform missileSpawnPoint2;
	public bool randomizeAngle = false;
	private float delay = 0;
	public float maxDelay = 10f;
	public float minDelay = 1f;
	private float lastMotorUpdateTime = 0f;
	private AudioSource audioSource;

	void Start () {
		barrel = transform.FindChild("Barrel");
		flashingLight = barrel.FindChild("Light").GetComponent<ParticleSystem>();
        missileSpawnPoint1 = transform.FindChild("Barrel/MissileSpawnPoint1");
        missileSpawnPoint2 = transform.FindChild("Barrel/MissileSpawnPoint2");
        Spawned();

		audioSource = GetComponent<AudioSource>();

		// Randomize barrel direction at start
		if (randomizeAngle) {
			barrel.GetComponent<HingeJoint2D>().useMotor = false;
			
			StartCoroutine(StartDelay(Random.Range(minDelay, maxDelay)));
		} else {
			Idle();
		}
	}

	/// <summary>
	/// Stores the delay so FixedUpdate's motor-reversal timing is offset by it; until Reload runs,
	/// the cannon stays SPAWNED and FixedUpdate does nothing.
	/// </summary>
	private System.Collections.IEnumerator StartDelay(float seconds) {
		delay = seconds;
		yield return new WaitForSeconds(seconds);
		barrel.GetComponent<HingeJoint2D>().useMotor = true;
		StartCoroutine(Reload(0));
		yield return null;
	}
	
	void OnTriggerStay2D(Collider2D coll) {
		if (!LevelConfig.IsRunning()) {
			return;
		}
		if (coll.transform.CompareTag(Constants.TAG_PLAYER)) {
			// Only an IDLE cannon attacks, so a player staying in the trigger can't restart a
			// volley mid-attack or mid-reload.
			switch (state) {
				case MissileCannonState.IDLE:
					Attack();
		      		break;
			}
		}
	}
	
	private float lastAngleValue;
	
	public void Spawned() {
		this.stateTime = 0f;
		this.state = MissileCannonState.SPAWNED;
		flashingLight.startColor = idleLightColor;
	}
	
	public void Idle() {
		this.stateTime = 0f;
		this.state = MissileCannonState.IDLE;
		flashingLight.startColor = idleLightColor;
	}
	
	public void Attack() {
		this.stateTime = 0f;
		this.state = MissileCannonState.ATTACK;
		flashingLight.startColor = attackLightColor;

		bool sidePoint = false;
		// Alternates the two spawn points at 0.6 s spacing; e.g. 3 missiles fire from points 1, 2,
		// 1 at 0, 0.6 and 1.2 s, and RELOAD begins at 3 × 0.6 + 1.5 = 3.3 s.
		for (int i = 0; i < missileCount; i++) {
			
			sidePoint = !sidePoint; // inverte side
			
			Transform missileSpawn;
			if(sidePoint) {
				missileSpawn = missileSpawnPoint1;
			} else {
				missileSpawn = missileSpawnPoint2;
			}
			StartCoroutine(ShootMissile(missileSpawn, i * 0.6f)); // timer para os disparos acontecerem mais espalhados
		}
		StartCoroutine(Reload(missileCount * 0.6f + 1.5f)); // timer multiplicado + timer para final seja em reload
	}
	
	void FixedUpdate() {
		// SPAWNED cannons neither time out a reload nor sweep the barrel.
		if (!LevelConfig.IsRunning() || this.state == MissileCannonState.SPAWNED) {
			return;
		}
		
		this.stateTime += Time.deltaTime;

		// RELOAD ends by returning to IDLE, which lets the trigger fire again.
		if(this.state == MissileCannonState.RELOAD && stateTime > reloadTime) {
			Idle();
		}

		HingeJoint2D barrelJoint = barrel.GetComponent<HingeJoint2D>();
		// Checks the barrel at most every 2 s after the last reversal, shifted once by the start
		// delay; e.g. a delay of 5 makes the first check happen after 7 s.
		if (Time.timeSinceLevelLoad - delay - lastMotorUpdateTime > 2 ) {
			delay = 0;
			float currentAngleValue = barrelJoint.jointAngle;
			//If we hit a limit, the backwards movement is on course.
			if (barrelJoint.limitState == JointLimitState2D.UpperLimit || barrelJoint.limitState == JointLimitState2D.LowerLimit) {		
				ReverseMotor(barrelJoint);
			} else if (Mathf.Abs(this.lastAngleValue - currentAngleValue) < 0.1f) {
				ReverseMotor(barrelJoint);
			} 
		}
		
		// Saved every step so the stall test compares against the previous physics step.
		lastAngleValue = barrelJoint.jointAngle;
	}
	
	private void ReverseMotor(HingeJoint2D barrelJoint) {
		lastMotorUpdateTime = Time.timeSinceLevelLoad;
		JointMotor2D motor = barrelJoint.motor;
		// JointMotor2D is a struct, so the copy is changed and assigned back to the joint.
		motor.motorSpeed = -barrelJoint.motor.motorSpeed;			
		barrelJoint.motor = motor;
	}

	
	public System.Collections.IEnumerator Reload(float delay) {
		yield return new WaitForSeconds (delay);
		flashingLight.startColor = reloadLightColor;
		this.stateTime = 0f;
		this.state = MissileCannonState.RELOAD;
		if(randomizeAngle) {
			// With randomizeAngle set, each reload picks a new duration between 1 and 3 seconds.
			reloadTime = UnityEngine.Random.Range(1f, 3f);
		}
		yield return null;
	}

	private System.Collections.IEnumerator ShootMissile(Transform spawnPoint, float delay) {
		yield return new WaitForSeconds (delay);
		audioSource.PlayOneShot(Utils.GetRandom(launchClips));
		GameObject missile = Instantiate(missilePrefab, spawnPoint.position, Quaternion.identity);
		missile.transform.rotation = barrel.transform.rotation;
		// A mirrored cannon (negative x scale) turns its missile 180° around Y so it fires the
		// other way.
		if (this.transform.lossyScale.x < 0) {
			missile.transform.Rotate(Vector3.up, 180f);
		}
		yield return null;
	}

	public enum MissileCannonState {
		SPAWNED,
		IDLE,
		ATTACK,
		RELOAD
	}

	/// <summary>
	/// Stops the barrel motor and the light when the cannon is disabled.
	/// </summary>
	void OnDisable() {
		HingeJoint2D barrelJoint = barrel.GetComponent<HingeJoint2D>();
        barrelJoint.useMotor = false;
        flashingLight.Stop();
    }
}
