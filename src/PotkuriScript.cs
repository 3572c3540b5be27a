/*
 * Gives the rotor a health pool that drains while anything touches it, pushing touching bodies
 * upward and spraying sparks at each contact. As health falls it drives the parent PlayerLogic
 * into sparking, then smoking, and finally Die.
 */
using UnityEngine;

public class PotkuriScript : MonoBehaviour {

	private float health;
	private float maxHealth;
	private PlayerLogic player;
	private ParticleSystem sparksParticleSystem;
	private bool smoke;

	public AudioSource sparkAudioSource;
	public AudioSource bladeHitAudioSource;
	private const float BASE_HEALTH = 0.25f;

	// Use this for initialization
	void Start () 
	{
		player = GetComponentInParent<PlayerLogic>();
		sparksParticleSystem = player.sparksParticleSystem;

		// Armor adds a quarter per level, so Armor 2 gives 0.25 + 0.5 = 0.75, about that many
		// seconds of contact before death.
		health = BASE_HEALTH + BASE_HEALTH * GlobalPlayerState.Instance.SelectedChoppa.Armor;
		maxHealth = health;
	}
	
	private float soundTimer = 0f;

	// Update is called once per frame
	void Update () 
	{
		float healthPercentage = health / maxHealth;
		if(healthPercentage < 0.5f && !smoke)
		{
			player.Smoking();
			smoke = true;
		}
		if(healthPercentage < 0.75f)
		{
			player.StartSparks();
		}
		if(!player.IsDead() && player.sparks && Random.Range(0f, 1f) < 0.05f)
		{
			Instantiate(sparksParticleSystem, transform.position, Quaternion.identity);
			sparkAudioSource.Play();
		}
		if(health <= 0f)
		{
			player.Die();
		}

		// The blade-hit sound plays while contact callbacks keep resetting this timer, and it is
		// paused once 0.1 s pass without one.
		soundTimer += Time.deltaTime;
		if(soundTimer > 0.1f)
		{
			bladeHitAudioSource.Pause();
		}
	}

	public void OnCollisionStay2D(Collision2D collision)
	{    
		if(player != null && !player.IsDead())
		{
			if(collision.gameObject.GetComponent<Rigidbody2D>() != null)
			{
				collision.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1800f));
			}
			// Health drops by the frame time in every stay callback, so damage grows with how long
			// contact lasts.
			health -= Time.deltaTime;
			foreach(var contact in collision.contacts)
			{
				Instantiate(sparksParticleSystem, contact.point, Quaternion.identity);

			}
			if(!bladeHitAudioSource.isPlaying)
			{
				bladeHitAudioSource.Play();
			}
			soundTimer = 0f;
		}
	}

}
