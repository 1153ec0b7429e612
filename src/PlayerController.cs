/*
 * Controls one player's fighter as a state machine over the States enum, with methods named after
 * the states for entering and updating each one. Start registers the transform with the camera,
 * builds an input wrapper for its player slot and begins in GROUNDED. GROUNDED and FALLING read
 * input each frame and switch to JUMPING, SLASHING, DASHING or BLOCKING. Timed states run as
 * coroutines and hand control back to FALLING only if nothing else changed the state meanwhile.
 * Kill swaps the animated skeleton for a ragdoll, and burstOfBlood then turns the object into a
 * Corpse, asks Game to respawn the player and removes this controller.
 */
using LANMETRA;
using LANMETRA.Core;
using UnityEngine;
using System.Collections;

public class PlayerController : FSM 
{
    public InputWrapperDelegate input;
	public InputWrapperDelegate.Mode player;

	public float Acceleration = 10;
	public float velocityX = 0;
	public float Drag = 10;
	public float MaxSpeed = 50;
	public float JumpForce = 10;
	
	public Animator animator;
	bool grounded;
	
	/*States*/
	public enum States {GROUNDED, FALLING, JUMPING, DASHING, GRABBING, THROWING, SLASHING, BLOCKING, STAGGERED, GAME_OVER, MUNCHING, DEAD};
	
	public bool walking = false;
	
	public ParticleSystem sandSystem;
	public ParticleSystem bloodSystem;

	public AudioClip[] KillSounds;
	public AudioClip[] SwordSounds;
	public AudioClip[] steps;
	public AudioClip munchSound;
	public AudioClip wooshSound;
	public AudioClip blockSound;
	public AudioClip staggerSound;
	public AudioClip[] jumpSounds;

	public bool blocking;
	public Direction BlockDirection;
	bool isStaggered;
	
	/// <summary>
	/// 1 faces right and -1 faces left; it maps to a Y rotation of 0 or 180 degrees wherever the
	/// transform is turned.
	/// </summary>
	int facing = 1;
	
	public float fullness;
	/// <summary>
	/// Seconds left before another bite is allowed; while it is zero or above, GROUNDED also skips
	/// movement and animation.
	/// </summary>
	public float MunchDebounce;
	
	public float stepTimeout = 0;
	public Transform skooskalskeleton;
	
	Direction currentDashDirection;
	public float dashSpeed = 1;
	bool hasWeapon;
	bool canAttackDown;
	bool usedAirDash;
	/// <summary>
	/// Seconds after a jump during which FALLING ignores ground contact, so the player is not
	/// counted as landed on the take-off frame.
	/// </summary>
	float jumpTimeout;
	
	void Start () 
	{
		if (player == InputWrapperDelegate.Mode.PLAYER_1)
			Camera.main.GetComponent<CameraController>().player1 = transform;
		else
			Camera.main.GetComponent<CameraController>().player2 = transform;
		
		input = new InputWrapperDelegate (player);
		currentState = States.GROUNDED;
		bloodSystem.enableEmission = false;
	}
	
	IEnumerator GROUNDED_EnterState()
	{
		yield break;
	}
	
	void GROUNDED_Update()
	{
		sandSystem.enableEmission = true;
		canAttackDown = false;
		grounded = true;
		
		// While walking, a random step sound plays once stepTimeout drops below zero and is then
		// reset to 0.3, giving roughly one step every 0.3 seconds.
		if (walking)
		{
			if (stepTimeout < 0)
			{
				audio.PlayOneShot (steps[Random.Range (0, steps.Length)]);
				stepTimeout = 0.3f;
			}
			
			stepTimeout -= Time.deltaTime;
		}
		
		
		// Input is checked in priority order (jump, attack, dash, block, grab), and the first
		// match leaves the update at once.
		if (input.isJump())
		{
			currentState = States.JUMPING;
			return;
		}
		if (input.isAttacking())
		{
			currentState = States.SLASHING;
			return;
		}
		
		//also if the state changes from grounded and back, doesn't matter
		if (input.isDashLeft())
		{
			currentDashDirection = Direction.LEFT;
			currentState = States.DASHING;
			return;
		}
		
		if (input.isDashRight())
		{
			currentDashDirection = Direction.RIGHT;
			currentState = States.DASHING;
			return;
		}
		
		if (input.isBlocking())
		{
			currentState = States.BLOCKING;
			return;
		}
		
		// Searches a circle of radius 2 centred one unit below the player and bites the first
		// Corpse whose TakeBite returns true; at most one bite per frame.
		if (input.isGrab() && MunchDebounce <= 0)
		{
			//find a corpse
			Collider2D[] corpses = Physics2D.OverlapCircleAll (transform.position - Vector3.up, 2f);
			foreach (Collider2D col in corpses)
			{
				if (col.GetComponent<Corpse>() != null)
					if (col.GetComponent<Corpse>().TakeBite())
					{
						Munch ();
						MunchDebounce = 0.2f;
						break;
					}
			}
		}
		MunchDebounce -= Time.deltaTime;
		// Landing restores the single air dash that FALLING allows.
		usedAirDash = false;
		// After a bite MunchDebounce starts at 0.2, so the player stands still for about 0.2
		// seconds while feeding.
		if (MunchDebounce < 0)
		{
			doMove();
			doAnimation();
		}
	}
	
	protected override void Always_BeforeUpdate()
	{
		// Runs before the state logic and forces GAME_OVER whenever Game reports the match is
		// over.
		if (Game.isOver())
		{
			currentState = States.GAME_OVER;
		}
	}

	IEnumerator JUMPING_EnterState()
	{
		audio.PlayOneShot (jumpSounds[Random.Range (0, jumpSounds.Length)]);
		// Adds to the current velocity rather than replacing it, then hands straight over to
		// FALLING for the airborne part.
		rigidbody2D.velocity += Vector2.up * JumpForce;
		currentState = States.FALLING;
		jumpTimeout = 0.5f;
		yield return null;
	}
	
	IEnumerator BLOCKING_EnterState()
	{
		blocking = true;
		Soundtrack.PlayOneShot (blockSound);
		
		// Direction: up past 0.3; down only in the air, since canAttackDown is set in FALLING and
		// cleared in GROUNDED (this branch plays no animation); a horizontal tilt past 0.7 also
		// turns the player; otherwise the current facing is used.
		if (input.getVertical () > 0.3f)
		{
			animator.Play ("BlockUp");
			BlockDirection = Direction.UP;
		}
		else if (input.getVertical () < -0.3f && canAttackDown)
		{
			BlockDirection = Direction.DOWN;
		}
		else if (input.getHorizontal() > 0.7f)
		{
			BlockDirection = Direction.RIGHT;
			animator.CrossFade ("Block", 0.05f);
			facing = 1;
			transform.rotation = Quaternion.Euler(0, facing == 1 ? 0 : 180, 0);
		}
		else if (input.getHorizontal() < -0.7f)
		{
			animator.CrossFade ("Block", 0.05f);
			BlockDirection = Direction.LEFT;
			facing = -1;
			transform.rotation = Quaternion.Euler(0, facing == 1 ? 0 : 180, 0);
		}
		else
		{
			animator.CrossFade ("Block", 0.05f);
			BlockDirection = facing == 1 ? Direction.RIGHT : Direction.LEFT;
		}
		
		float progress = 0;
		bool blockInterupted = false;
		// The block lasts up to one second while the button is held. Letting go ends it early and
		// also skips the 0.5 second cooldown below.
		while (progress < 1)
		{
			if (!input.isBlocking ())
			{
				blockInterupted = true;
				break;
			}
			progress += Time.deltaTime;
			yield return null;
		}
		blocking = false;
		float cooldown = 0f;
		while (cooldown < 0.5f)
		{
			if (blockInterupted)
				break;
			cooldown += Time.deltaTime;
			yield return null;
		}
		
		if (animator != null)
			animator.Play ("Idle");
		
		// Leaves only if still BLOCKING, because Stagger or Kill can change the state while this
		// coroutine waits.
		if ((States)currentState == States.BLOCKING)
			currentState = States.FALLING;
	}
	
	IEnumerator SLASHING_EnterState()
	{
		// Uses the same direction rules as blocking; Slash.Make receives the owner, a spawn point
		// half a unit up or down for vertical slashes, and the direction.
		if (input.getVertical () > 0.3f)
		{
			animator.Play ("SlashUp");
			Slash.Make (gameObject, transform.position + Vector3.up * 0.5f, Direction.UP);
		}
		else if (input.getVertical () < -0.3f && canAttackDown)
		{
			animator.Play ("SlashDown");
			Slash.Make (gameObject, transform.position - Vector3.up * 0.5f, Direction.DOWN);
		}
		else if (input.getHorizontal() > 0.7f)
		{
			animator.Play ("ForwardSlash");
			Slash.Make (gameObject, transform.position, Direction.RIGHT);
			facing = 1;
			transform.rotation = Quaternion.Euler(0, facing == 1 ? 0 : 180, 0);
		}
		else if (input.getHorizontal() < -0.7f)
		{
			animator.Play ("ForwardSlash");
			Slash.Make (gameObject, transform.position, Direction.LEFT);
			facing = -1;
			transform.rotation = Quaternion.Euler(0, facing == 1 ? 0 : 180, 0);
		}
		else
		{
			animator.Play ("ForwardSlash");
			Slash.Make (gameObject, transform.position, facing == 1 ? Direction.RIGHT : Direction.LEFT);
		}
		
		Soundtrack.PlayOneShot (SwordSounds[Random.Range (0, SwordSounds.Length)]);
		float cooldown = 0f;
		// During the 0.5 second recovery the player can still turn around but not move, since
		// doMove is not called here.
		while (cooldown < 0.5f)
		{
			if (input.getHorizontal() > 0.1f)
				facing = 1;
			else if (input.getHorizontal () < -0.1f)
				facing = -1;
			transform.rotation = Quaternion.Euler(0, facing == 1 ? 0 : 180, 0);
			cooldown += Time.deltaTime;
			yield return null;
		}
		if ((States)currentState == States.SLASHING)
			currentState = States.FALLING;
	}

    IEnumerator FALLING_EnterState()
    {
		animator.CrossFade ("Jump", 0.2f);
		grounded = false;
		sandSystem.enableEmission = false;
		yield return null;
    }

    void FALLING_Update()
    {
		// Down slashes and down blocks are only possible after entering FALLING.
		canAttackDown = true;
		doMove();
		jumpTimeout -= Time.deltaTime;
        if (input.isAttacking())
        {
            currentState = States.SLASHING;
			return;
        }
		
		//also if the state changes from grounded and back, doesn't matter
		if (input.isDashLeft() && !usedAirDash)
		{
			currentDashDirection = Direction.LEFT;
			currentState = States.DASHING;
			usedAirDash = true;
			return;
		}
		
		if (input.isDashRight() && !usedAirDash)
		{
			currentDashDirection = Direction.RIGHT;
			currentState = States.DASHING;
			usedAirDash = true;
			return;
		}
		
		// Landing needs both ground contact and an expired jumpTimeout.
		if (groundCheck() && jumpTimeout < 0)
		{
			currentState = States.GROUNDED;
			return;
		}
    }
	
	IEnumerator STAGGERED_EnterState()
	{
		blocking = false;
		animator.Play ("Stagger");
		// Stun lasts one second; isStaggered stays set until then, so Stagger ignores new hits
		// during it.
		yield return new WaitForSeconds (1);
		isStaggered = false;
		
		if ((States)currentState == States.STAGGERED)
			currentState = States.FALLING;
	}
	
	IEnumerator DASHING_EnterState()
	{
		Soundtrack.PlayOneShot (wooshSound);
		sandSystem.enableEmission = true;
		float dashTime = 0;
		float dashDuration = 0.3f;
		// Attack presses are buffered during the dash so they turn into a slash when it ends.
		bool queuedAttack = input.isAttacking ();
		
		if (currentDashDirection == Direction.RIGHT && facing == -1)
		{
			animator.Play ("DashBack");
		}
		else if (currentDashDirection == Direction.LEFT && facing == 1)
			animator.Play ("DashBack");
		else
			animator.Play ("Dash");
		
		while (dashTime < dashDuration)
		{
			dashTime += Time.deltaTime;
			// Speed falls linearly to zero over the dash: with dashSpeed 10, it is 5 at 0.15 s and
			// 0 at 0.3 s. A LEFT dash gives positive x velocity and a RIGHT dash negative.
			float dashVelocity = dashSpeed * (1 - dashTime / dashDuration);
			rigidbody2D.velocity = currentDashDirection == Direction.LEFT ? Vector2.right * dashVelocity : Vector2.right * -dashVelocity;
			RaycastHit2D[] hits = Physics2D.RaycastAll (transform.position + (transform.right * (collider2D.bounds.extents.x + 0.3f)), transform.right * (currentDashDirection == Direction.LEFT ? 1 : -1), 0.3f);
			Debug.DrawRay (transform.position, transform.right * 3 * (currentDashDirection == Direction.LEFT ? 1 : -1));
			
			if (!queuedAttack)
				queuedAttack = input.isAttacking();
			foreach (RaycastHit2D hit in hits)
			{
				if (hit.collider.gameObject != gameObject)
					break;
			}
			
			yield return null;
		}
		
		// A buffered or held attack goes straight to SLASHING and skips the 0.1 second pause.
		if (input.isAttacking () || queuedAttack)
		{
			currentState = States.SLASHING;
			sandSystem.enableEmission = false;
			yield break;
		}
		
		float cooldown = 0;
		while (cooldown < 0.1f)
		{
			cooldown += Time.deltaTime;
			yield return null;
		}
		
		if ((States)currentState == States.DASHING)
			currentState = States.FALLING;
		
		sandSystem.enableEmission = false;
		yield return null;
	}
	
	void doMove()
	{
		// Facing flips only once velocity passes 0.1 the other way, so small drift does not turn
		// the player.
		if (facing > 0)
		{
			if (velocityX < -0.1f)
			{
				facing = -1;
			}
		}
		else
		{
			if (velocityX > 0.1f)
			{
				facing = 1;
			}
		}
		transform.rotation = Quaternion.Euler(0, facing == 1 ? 0 : 180, 0);
		// Input adds speed and Drag divides it every frame. With Acceleration 10, Drag 10, full
		// input and 0.02 s frames, v becomes (v + 0.2) / 10, which settles near 0.022. The clamp
		// then applies and only x is set, so gravity keeps y.
		velocityX += Acceleration * input.getHorizontal() * Time.deltaTime;
		velocityX /= Drag;
		velocityX = Mathf.Clamp (velocityX, -MaxSpeed, MaxSpeed);
		rigidbody2D.velocity  = new Vector2 (velocityX, rigidbody2D.velocity.y);	
		
		
	}
	
	bool groundCheck()
	{
		// Tests a 0.1-radius circle just below the collider's height and counts any collider other
		// than the player's own as ground.
		Collider2D[] cols = Physics2D.OverlapCircleAll (transform.position - (Vector3.up * (collider2D.bounds.size.y + 0.1f)), 0.1f);
		foreach (Collider2D col in cols)
		{
			if (col.gameObject != gameObject)
				return true;
		}
		return false;
	}
	
	void doAnimation()
	{
		// Above 0.2 units/s of horizontal speed the player runs with sand; otherwise idles.
		// walking also drives the step sounds.
		animator.SetFloat ("VelocityX", Mathf.Abs (rigidbody2D.velocity.x));
		if (Mathf.Abs (rigidbody2D.velocity.x) > 0.2f)
		{
			walking = true;
			sandSystem.enableEmission = true;
			animator.Play ("Run");
		}
		else
		{
			walking = false;
			sandSystem.enableEmission = false;
			animator.Play ("Idle");
		}
	}
	
	public void Kill(Vector2 killDirection)
	{
		// Repeat kills are ignored once DEAD, so score reset, sounds and ragdoll happen once.
		if ((States)currentState == States.DEAD)
			return;
		currentState = States.DEAD;
		if (player == InputWrapperDelegate.Mode.PLAYER_1)
			Game.ResetPlayer1Score();
		else
			Game.ResetPlayer2Score();
		Soundtrack.PlayOneShot (KillSounds[Random.Range (0, KillSounds.Length)]);
		Camera.main.GetComponent<CameraController>().KillCam(transform);
		//blow up the ragdoll we have
		rigidbody2D.fixedAngle = false;
		rigidbody2D.velocity = killDirection * 10;
		bloodSystem.transform.up = killDirection;
		
		// The ragdoll prefab is loaded by player slot and parented to this object so it moves with
		// it.
		GameObject ragdollFab = Resources.Load (player == InputWrapperDelegate.Mode.PLAYER_1 ? "BillyZaneDoll" : "FreddyPolishDoll") as GameObject;
		GameObject ragdoll = (GameObject)GameObject.Instantiate (ragdollFab, transform.position, transform.rotation);
		ragdoll.transform.parent = transform;
		
		//match the ragdoll pose to the skeleton
		Transform[] skooskalParts = skooskalskeleton.Find ("Character5_Reference").gameObject.GetComponentsInChildren<Transform>();
		Transform[] ragdollParts = ragdoll.transform.Find ("Character5_Reference").gameObject.GetComponentsInChildren<Transform>();
		// Copies the pose part by part by index, which relies on both hierarchies listing their
		// parts in the same order and the ragdoll having at least as many parts as the skeleton.
		for (int i = 0; i < skooskalParts.Length; i++)
		{
			ragdollParts[i].position = skooskalParts[i].position;
			ragdollParts[i].rotation = skooskalParts[i].rotation;
		}
		
		//blow up the skooskalskeleton
		Destroy (skooskalskeleton.gameObject);
		
		//blood splosion burst
		//also, destroy this Player Controller to cease lagging out on the Disembodied State.
		StartCoroutine (burstOfBlood());
	}
	
	/// <summary>
	/// After half a second of blood, a Corpse component is added to the same object and given the
	/// blood particles, Game is asked to respawn this player, and only this controller component is
	/// destroyed, leaving the body.
	/// </summary>
	public IEnumerator burstOfBlood()
	{
		bloodSystem.enableEmission = true;
		yield return new WaitForSeconds (0.5f);
		bloodSystem.enableEmission = false;
		
		Corpse corpse = gameObject.AddComponent<Corpse>();
		corpse.bloodParticles = bloodSystem;
		
		if (player == InputWrapperDelegate.Mode.PLAYER_1)
			Game.PostRespawnPlayer1();
		else 
			Game.PostRespawnPlayer2();
		
		Destroy (this);
	}
	
	public void Munch()
	{
		animator.Play ("Feast");
		Soundtrack.PlayOneShot (munchSound);
		// Each bite adds 0.05 to the eater's hunger score.
		if (player == InputWrapperDelegate.Mode.PLAYER_1)
			Game.ScoreHungerPlayer1 (0.05f);
		else
			Game.ScoreHungerPlayer2 (0.05f);
	}

	public void Stagger (Direction direction)
	{
		if (isStaggered)
			return;
		isStaggered = true;
		currentState = States.STAGGERED;
		Vector3 staggerVelocity = Vector3.zero;
		// Pushes 5 units/s right, up or left; any other direction leaves the velocity at zero.
		switch (direction)
		{
			case Direction.RIGHT:
				staggerVelocity = Vector3.right * 5;
				break;
			case Direction.UP:
				staggerVelocity = Vector3.up * 5;
				break;
			case Direction.LEFT:
				staggerVelocity = -Vector3.right * 5;
				break;
		}
		rigidbody2D.velocity = staggerVelocity;
		Soundtrack.PlayOneShot (staggerSound);
	}
	
	void DEAD_Update()
	{
	}

	void STAGGERED_Update()
	{

	}
}
