/*
 * A seagull hazard that waits until the player is within 10 units, then flies between random
 * targets above its start point using physics forces. Burning, reached through
 * ApplyExplosionEffect, stops it for good and reports one mission event.
 */
using UnityEngine;

public class RockSeagull : MonoBehaviour 
{
	/// <summary>
	/// Starts at the enum's default value; FixedUpdate switches it to ATTACK and Burned switches it
	/// to NEUTRALIZED.
	/// </summary>
	private Seagull.SeagullState state;
	public float moveForce = 10.0f;
	private float mass;
	private Rigidbody2D rigidBody;
	private GameObject player;
	private Vector3 startPosition;
	private Vector3 target;

	public GameObject featherParticlePrefab;


	private Animator animator;

	// Use this for initialization
	void Start () 
	{
		rigidBody = GetComponent<Rigidbody2D>();
		
		// Store the character's mass as a private variable.
		mass = rigidBody.mass;
		player = GameObject.FindGameObjectWithTag(Constants.TAG_PLAYER);

		animator = GetComponent<Animator>();
		startPosition = transform.position;
		GetNewTarget();
	}

	void GetNewTarget()
	{
		// The integer Random.Range excludes 14, so targets lie within 1 unit sideways and 5 to 13
		// units above the start.
		target = startPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(5, 14));
	}

	void FixedUpdate()
	{
		if(player == null)
		{
			player = GameObject.FindGameObjectWithTag(Constants.TAG_PLAYER);
		}
		if(player == null)
		{
			return;
		}

		if(state == Seagull.SeagullState.ATTACK)
		{
			Vector2 targetDirection = target - transform.position;
			
			if(targetDirection.magnitude < 0.5f)
			{
				GetNewTarget();
			}

			// Force length is mass times gravity plus moveForce, so mass 1, gravity 9.81 and
			// moveForce 10 give 19.81 along the direction.
			targetDirection.Normalize();
			
			// Calculate the force vector.
			Vector2 forceVector = targetDirection * (mass * Physics2D.gravity.magnitude + moveForce);
			Debug.DrawRay(rigidBody.position, forceVector, Color.blue);
			rigidBody.AddForce(forceVector);
		}
		else
		{
			// Burned moves the state out of ATTACK, so a burned bird ends up here and gets no
			// further force.
			if(state == Seagull.SeagullState.NEUTRALIZED)
			{
				return;
			}

			Vector2 direction = player.transform.position - transform.position;

			if(direction.magnitude < 10f)
			{
				animator.SetTrigger("fly");
				state = Seagull.SeagullState.ATTACK;
			}
		}
	}

	private void Burned()
	{
		// The guard stops repeated explosions from sending more mission events or restarting the
		// burn animation.
		if(state != Seagull.SeagullState.NEUTRALIZED)
		{
			state = Seagull.SeagullState.NEUTRALIZED;
			animator.SetTrigger("burn");
			MissionManager.Event(new MissionEvent(MissionEventType.NEUTRALIZE_SEAGULL));
		}
	}

	public void ApplyExplosionEffect()
	{
		Burned();
	}

	private void OnCollisionEnter2D(Collision2D collision) 
	{
		if(!collision.collider.isTrigger)
		{
			Instantiate(featherParticlePrefab, transform.position, Quaternion.identity);
		}
	}
}
