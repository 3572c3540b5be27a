/*
 * A sawblade that shoves whatever it hits sideways and plays a hit sound while touching
 * sawbladeSoundLayers. It breaks after long contact, when another sawblade hits it, or in an
 * explosion. Breaking stops its joint motor, adds smoke and a sound, and reports a mission event;
 * a broken blade ignores further collisions and timing.
 */
using UnityEngine;

public class SawbladeEffectApplier : MonoBehaviour 
{
	public AudioSource bladeHitAudioSource;
	public LayerMask sawbladeSoundLayers;
	public AudioSource brokenAudioSource;
	public GameObject smokeParticlePrefab;
	public bool isHitting;
	public float hitTime;
	public float hitTimeCooldown;

	private float hitForce = 250f;
	private bool broken;

	// Update is called once per frame
	void Update()
	{
		if(bladeHitAudioSource.isPlaying)
		{
			if(!Physics2D.IsTouchingLayers(GetComponent<CircleCollider2D>(), sawbladeSoundLayers))
			{
				bladeHitAudioSource.Pause();
			}
		}
		if(!broken)
		{
			// hitTime keeps adding up across gaps shorter than 0.5 s, so 1.5 s of contact, a 0.3 s
			// gap and 0.6 s more reach 2.1 s and break the blade.
			if(isHitting)
			{
				hitTime += Time.deltaTime;
				hitTimeCooldown = 0;
			}
			else
			{
				hitTimeCooldown += Time.deltaTime;
				if(hitTimeCooldown > 0.5f)
				{
					hitTime = 0;
					hitTimeCooldown = 0;
				}
			}
			if(hitTime > 2.0f)
			{
				DestroySawblade();
			}
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if(broken)
		{
			return;
		}
		for(int i = 0; i < other.contacts.Length; ++i)
		{
			if(other.rigidbody != null)
			{
				// Rotating the contact normal by 270 degrees about z gives its tangent, so normal
				// (0, 1) becomes (1, 0), applied as a 250-unit impulse.
				Vector3 forceToApply = Quaternion.Euler(0, 0, 270) * other.contacts[i].normal;
				other.rigidbody.AddForceAtPosition(forceToApply * hitForce, other.contacts[i].point, ForceMode2D.Impulse);
			}
		}
		if(other != null)
		{
			isHitting = true;
			bladeHitAudioSource.Play();
			Rigidbody2D rb = other.gameObject.GetComponent<Rigidbody2D>();
			if(rb != null)
			{
				// A sawblade that receives ApplySawbladeEffect breaks itself; receivers without
				// that method are ignored.
				rb.SendMessage("ApplySawbladeEffect", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnCollisionExit2D(Collision2D other)
	{
		isHitting = false;
	}

	public void DestroySawblade()
	{
		if(broken)
		{
			return;
		}
		broken = true;
		bladeHitAudioSource.Stop();
		// A motor with zero speed and zero torque drives nothing; it goes on the hinge joint if
		// there is one, otherwise on the wheel joint.
		JointMotor2D jointMotor = new JointMotor2D();
		jointMotor.motorSpeed = 0;
		jointMotor.maxMotorTorque = 0;

		HingeJoint2D hingeJointComponent = transform.GetComponent<HingeJoint2D>();

		if(hingeJointComponent == null)
		{
			WheelJoint2D wheelJointComponent = transform.GetComponent<WheelJoint2D>();
			wheelJointComponent.motor = jointMotor;
		}
		else
		{
			hingeJointComponent.motor = jointMotor;
		}
		GameObject smokeInstance = Instantiate(smokeParticlePrefab, transform.position, transform.rotation);
		smokeInstance.transform.localScale = new Vector3(2,2,2);
		smokeInstance.transform.SetParent(transform);
		brokenAudioSource.Play();

		MissionManager.Event(new MissionEvent(MissionEventType.DESTROY_SAWBLADE));
	}


	public void ApplySawbladeEffect()
	{
		CydeVik.Log.DebugLog.Log ("Two sawblades collided!");
		DestroySawblade();
	}

	public void ApplyExplosionEffect()
	{
		DestroySawblade();
	}
}
