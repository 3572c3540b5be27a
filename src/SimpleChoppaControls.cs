/*
 * Flies the player by applying forces to its rigidbody each physics step. OnStart, which must run
 * before MovePlayer does anything, measures total body mass and derives a hover force that cancels
 * gravity plus a thrust magnitude. ReadControls turns mouse, touch or controller input into
 * moveDirection and reports whether input was given. MovePlayer then picks hover, hover plus
 * thrust, or no force from the player's state.
 */
using UnityEngine;

// Hamster Wheel physics.
public class SimpleChoppaControls : ControlScheme {

	private PlayerLogic playerLogic;
	
	public float enginerPowerRatio = 1.0f;
	public int baseEnginePower = 0;
	
	Vector2 hoverForce;
	Vector2 moveForce;
	Vector2 idleForce;
	Vector2 moveDirection;
	float moveForceMagnitude;

	// Tutorial.
	private bool tutorialMode = false;
	private TutorialScene tutorial;

	private float h;
	private float v;

	public override void OnStart()
	{
		tutorial = FindObjectOfType<TutorialScene>();
		if (tutorial) {
			tutorialMode = true;
		}

		playerLogic = GetComponent<PlayerLogic>();
		playerLogic.RigidBody.gravityScale = 1;
		float mass = 0.0f;
				
		// Sums mass over every child rigidbody, so hovering holds up the whole attached assembly,
		// not just the root body.
		Rigidbody2D[] rigidBodies = playerLogic.GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D body in rigidBodies)
		{
			mass += body.mass;
		}	
		
		hoverForce = mass * -Physics2D.gravity;
		
		// The selected choppa's power adds to the base, so upgrades raise thrust.
		int enginePower = this.baseEnginePower + GlobalPlayerState.Instance.SelectedChoppa.Power;
		
		float movementFactor = enginePower * mass * enginerPowerRatio;
		// Example: mass 2, gravity 9.81, power 3, ratio 1 gives 2·9.81·0.75 + 3·2·1 ≈ 20.7.
		moveForceMagnitude = 
			mass * 
			Physics2D.gravity.magnitude * 0.75f + movementFactor;
	}
	
	// Use this for initialization
	void Start () {
	}

	public override bool ReadControls()
	{  
		// During the tutorial, wrong input is ignored outside the editor.
		if (tutorialMode && !tutorial.IsCorrectInput () && !Application.isEditor) {
			return false;
		}

		bool shouldMove = false;
		Vector2 move = new Vector2();
		Vector2 position = playerLogic.transform.position;

		// We handle both touch and mouse input - singular input only.
		if (Input.GetMouseButton(0))
		{
			// Due to the nature of vector translations, Vector2 and Vector3 must be casted properly. 
			// Weird bug (?) causes Unity to silently fail with no exception and continute runtime of 
			// Update.
			move = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// Dev input.
			if (Input.GetMouseButton(1) && Application.isEditor)
			{
				// Editor-only: holding right mouse moves straight up or down by which screen half
				// the pointer is in.
				Vector2 screenPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
				if (screenPos.y > 0.5f)
				{
					move = position + Vector2.up;
				}
				else
				{
					move = position + Vector2.down;
				}
			}

			shouldMove = true;
		}
		// Handle 2 finger touch for dev input.
		else if (Input.touchCount > 0)
		{
			move = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
			// Two fingers pick straight up or down from the first touch's screen half.
			if (Input.touchCount == 2)
			{
				Vector2 screenPos = Camera.main.ScreenToViewportPoint(Input.touches[0].position);
				if (screenPos.y > 0.5f)
				{
					move = position + Vector2.up;
				}
				else
				{
					move = position + Vector2.down;
				}
			}
			shouldMove = true;
		}
		else if (PlatformUtil.IsControllerSupportedPlatform())
		{
			h = Input.GetAxis("Horizontal");
			v = Input.GetAxis("Vertical");
			
			// move starts at zero, so the direction is the raw axis vector, unnormalised, and true
			// is returned even with no stick input.
			move = move + new Vector2(h, v);
			moveDirection = move;

			Debug.DrawRay(position, moveDirection);

			return true;
		}
						
		if(shouldMove)
		{			
			// Unit vector from the player toward the pointer, so thrust strength ignores pointer
			// distance.
			moveDirection = (move - position).normalized;
			Debug.DrawRay(position, moveDirection);
		}
				
		return shouldMove;
	}

	public override void MovePlayer()
	{	
		if (playerLogic == null) {
			return;
		}

		Vector2 force;
		if (playerLogic.state == PlayerLogic.PlayerState.MOVING)
		{
			force = hoverForce + (moveDirection * moveForceMagnitude);
		}
		else if (playerLogic.state == PlayerLogic.PlayerState.STALLING)
		{
			// Stalling removes all lift, leaving gravity to pull the player down.
			force = new Vector2(0, 0);
		}
		else
		{
			force = hoverForce;
		}
		
		playerLogic.RigidBody.AddForce(force);

		// Dividing by mass and gravity draws the force in units of gravity.
		Debug.DrawRay(playerLogic.RigidBody.position, force / playerLogic.RigidBody.mass / Physics2D.gravity.magnitude, Color.green);
	}
}
