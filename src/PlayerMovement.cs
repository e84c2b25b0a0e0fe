/*
 * Moves the player with a velocity built in Update and copied onto the Rigidbody2D in FixedUpdate.
 * On the ground, speed follows movementLerp, a 0..1 ramp that rises while a direction key is held
 * and falls when none is, with a hard turn when pressing against the motion. In the air, speed is
 * the takeoff speed plus steering, gravity is applied by hand, and holding jump adds capped lift.
 * Landing turns the speed back into a ramp value.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public AudioClip[] groundSFX;
	public AudioClip[] jumpSFX;
	private bool wasInAir;

	//HORIZONTAL STUFF
	public float maxHorizontalSpeed;
	public float accelerationDuration;
	public float stopSpeed;
	public float stopDuration;
	private float movementLerp = 0;
	public float hardTurnStopSpeed;
	public float hardTurnNewMovementLerp;

	//AIR HORIZONTAL STUFF
	public float maxAirHorizontalSpeed;
	public float airAcceleration;
	public float airAccelerationOppositeDirectionFactor;
	/// <summary>
	/// Horizontal velocity at the moment of leaving the ground; airVelocity adds steering on top of
	/// it.
	/// </summary>
	private float airStartHorizontalVelocity;
	private float airVelocity;

	//JUMP STUFF
	private bool isJumping;
	public float slowGravityVelocity;
	public float initialJumpForce;
	public Vector3 distanceToFloor;

	//GRAVITY STUFF
	private bool canAddForce;
	public float additionalForce;
	public float maxAdditionalForce;
	/// <summary>
	/// Lift added by a held jump so far; handleJump stops adding once it reaches
	/// maxAdditionalForce.
	/// </summary>
	private float forceAddedSoFar;
	private bool hasSetFallingStartHorizontalVelocity;
	public float gravity;
	public float lightGravity;

	private bool facingRight = true;

	//Animation
	private Animator anim;
	public float jumpAnimationDuration;
	private float jumpAnimationTimer;

	//private vars
	private Vector2 velocity;

	void Start(){
		//for Animation
		anim = GetComponent<Animator>();
		audio.volume = 0.8f;
	}
	// Update is called once per frame
	void Update () {
		if(IsGrounded()){
			anim.SetBool("IsGrounded", true);
			if(wasInAir){
				//play the landing noise
				audio.PlayOneShot(groundSFX[Mathf.RoundToInt(Random.Range(0,groundSFX.Length))],1);
				wasInAir = false;
			}
			//if this is the first frame of landing
			if(isJumping){
				// Landing without a direction key zeroes the ramp, so stop() halts the player at
				// once; with a key held, the air speed is turned into a ramp position.
				if(!Input.GetKey(PlayerControls.instance.GetLeft()) && !Input.GetKey(PlayerControls.instance.GetRight())){
					movementLerp = 0f;
				}else{
					setLandingVelocity();
				}
			}
			// Skipped while isJumping is still set, so a jump's upward velocity survives the first
			// grounded frame after jump().
			if(!isJumping){
				velocity.y = 0;
				airVelocity = 0f;
				airStartHorizontalVelocity = 0f;
				hasSetFallingStartHorizontalVelocity = false;
			}
			isJumping = false;
			handleHorizontalMovement();
			anim.SetFloat("MovementLerp",movementLerp);
			// Animation speed follows the ramp, e.g. movementLerp 0.5 plays at half speed; the air
			// branch resets it to 1.
			anim.speed = movementLerp;
			if(Input.GetKey(PlayerControls.instance.GetLeft()) || Input.GetKey (PlayerControls.instance.GetRight())){
				anim.SetBool("Running", true);
			}else{
				anim.SetBool("Running", false);
			}

			//handle the jumping
			if(Input.GetKeyDown(PlayerControls.instance.GetJump())){
				jump();
				anim.SetBool("IsJumping",true);
				jumpAnimationTimer = jumpAnimationDuration;
			}
		}else{
			//in the air
			anim.speed = 1;
			anim.SetBool("IsGrounded", false);
			if(!wasInAir){
				wasInAir = true;
			}
			// Walking off a ledge: the ground speed is captured once as the air baseline.
			if(!isJumping && !hasSetFallingStartHorizontalVelocity){
				airStartHorizontalVelocity = velocity.x;
				hasSetFallingStartHorizontalVelocity = true;
			}
			//handle horizontal mvoement in the air
			handleInAirHorizontalMovement();
			handleInAirFlipping();
			handleGravity();
			if(canAddForce){
				handleJump();
			}
			jumpAnimationTimer -= Time.deltaTime;
			if(jumpAnimationTimer <= 0){
				anim.SetBool("IsJumping",false);
			}
		}
		
	}

	void FixedUpdate(){
		// Assigned every physics step, so the body's velocity is replaced by the one built in
		// Update.
		rigidbody2D.velocity = velocity;
	}

	public void EnterHotAirBalloon(Vector3 pos){
		rigidbody2D.velocity = Vector2.zero;
		velocity = Vector2.zero;
		// Kinematic with its collider off, the player stays where placed; disabling this component
		// stops Update and FixedUpdate until ExitHotAirBalloon.
		rigidbody2D.isKinematic = true;
		GetComponent<BoxCollider2D>().enabled = false;
		transform.localPosition = pos;
		GetComponent<SpriteRenderer>().sortingLayerName = "Hot Air Balloon";
		anim.SetTrigger("ForceIdle");
		anim.SetBool("Running", false);
		enabled = false;
	}

	public void ExitHotAirBalloon(Vector3 pos){
		rigidbody2D.velocity = Vector2.zero;
		velocity = Vector2.zero;
		rigidbody2D.isKinematic = false;
		GetComponent<BoxCollider2D>().enabled = true;
		transform.position = pos;
		GetComponent<SpriteRenderer>().sortingLayerName = "Player";
		enabled = true;
	}

	/// <summary>
	/// Casts three lines along distanceToFloor against the Ground layer, from the centre and from
	/// half of localScale.x on either side; any hit counts, and a flip only swaps the two edge
	/// points.
	/// </summary>
	public bool IsGrounded(){
		//left
		Vector3 leftPos = new Vector3(transform.position.x - transform.localScale.x / 2, transform.position.y, transform.position.z);
		//right
		Vector3 rightPos = new Vector3(transform.position.x + transform.localScale.x / 2, transform.position.y, transform.position.z);

		//did we touch the floor on any of the line
		if(Physics2D.Linecast(leftPos,leftPos + distanceToFloor,1 << LayerMask.NameToLayer("Ground")) ||
		   Physics2D.Linecast(transform.position,transform.position + distanceToFloor,1 << LayerMask.NameToLayer("Ground"))||
		   Physics2D.Linecast(rightPos,rightPos + distanceToFloor,1 << LayerMask.NameToLayer("Ground"))){
			return true;
		}
		return false;

	}

	public void SetVelocityToZero(){
		rigidbody2D.velocity = Vector2.zero;
		velocity = Vector2.zero;
		movementLerp = 0;
		airStartHorizontalVelocity = 0;
		airVelocity = 0;
	}

	/// <summary>
	/// Left is checked first, so it wins when both keys are held; pressing against the current
	/// velocity calls hardTurn instead of move.
	/// </summary>
	void handleHorizontalMovement(){
		//Moving
		if(Input.GetKey(PlayerControls.instance.GetLeft())){
			//hard turn
			if(velocity.x > 0){
				hardTurn(false);
				anim.SetBool("HardTurn", true);
			}else{
				move(false);
				anim.SetBool("HardTurn", false);
				//TURN AROUND
				if(facingRight){
					flip();
				}	
				if(movementLerp > 0.3f){
					handleHorizontalMovementSound();
				}
			}

		}
		else if(Input.GetKey(PlayerControls.instance.GetRight())){
			//hard turn
			if(velocity.x < 0){
				hardTurn(true);	
				anim.SetBool("HardTurn", true);
			}else{
				move(true);
				anim.SetBool("HardTurn", false);
				//Turn around
				if(!facingRight){
					flip();
				}
				if(movementLerp > 0.3f){
					handleHorizontalMovementSound();
				}
			}
		}
		else{
			//expotential stop
			stop();
		}
	}

	void handleHorizontalMovementSound(){
		if(!audio.isPlaying){
			audio.clip = groundSFX[Mathf.RoundToInt(Random.Range(0,groundSFX.Length))];
			audio.Play();
		}
	}

	private void move(bool right){
		if(movementLerp != 1){
			accelerate();	
		}
		if(right){
			velocity.x = Mathfx.Hermite(0,maxHorizontalSpeed,movementLerp);
		}else{
			velocity.x = Mathfx.Hermite(0,-maxHorizontalSpeed,movementLerp);
		}
	}

	private void accelerate(){
		// Example: accelerationDuration 0.5 adds 2 per second, so the ramp goes from 0 to 1 in
		// half a second.
		movementLerp += (1f / accelerationDuration) * Time.deltaTime;
		movementLerp = Mathf.Clamp(movementLerp, 0, 1);
	}

	private void stop(){
		if(movementLerp != 0){
			deaccelerate();
		}else{
			// Until the ramp reaches 0, speed follows Mathfx.Hermite from stopSpeed to
			// maxHorizontalSpeed with the current velocity's sign.
			velocity.x = 0;
			return;
		}
		if(velocity.x > 0){
			velocity.x = Mathfx.Hermite(stopSpeed,maxHorizontalSpeed,movementLerp);
		}else{
			velocity.x = Mathfx.Hermite(-stopSpeed,-maxHorizontalSpeed,movementLerp);
		}

	}

	private void hardTurn(bool right){
		// Pushes velocity toward the pressed side by hardTurnStopSpeed per second and sets the
		// ramp to hardTurnNewMovementLerp, so once velocity crosses zero, move() resumes from that
		// ramp value.
		if(right){
			velocity.x += hardTurnStopSpeed * Time.deltaTime;
		}else{
			velocity.x -= hardTurnStopSpeed * Time.deltaTime;	
		}
		movementLerp = hardTurnNewMovementLerp;
	}

	private void handleInAirHorizontalMovement(){
		//if we are moving in opposite direction, we will apply a factor
		if(Input.GetKey(PlayerControls.instance.GetLeft())){
			// Steering against the motion, or from a standstill, uses the extra factor.
			if(velocity.x >= 0){
				airVelocity -= (airAcceleration * airAccelerationOppositeDirectionFactor) * Time.deltaTime;
			}else{
				airVelocity -= airAcceleration * Time.deltaTime;
			}
		}else if(Input.GetKey(PlayerControls.instance.GetRight())){
			if(velocity.x <= 0){
				airVelocity += (airAcceleration * airAccelerationOppositeDirectionFactor) * Time.deltaTime;
			}else{
				airVelocity += airAcceleration * Time.deltaTime;
			}	
		}
		// Example: takeoff speed 6, airVelocity -2 and limit 5 give 4; with airVelocity 0 the 6 is
		// clamped to 5, while airVelocity itself stays unclamped.
		velocity.x = Mathf.Clamp(airStartHorizontalVelocity + airVelocity, -maxAirHorizontalSpeed, maxAirHorizontalSpeed);
	}

	void handleInAirFlipping(){
		if(velocity.x > 0){
			if(!facingRight){
				flip();
			}
		}else if(velocity.x < 0){
			if(facingRight){
				flip();
			}
		}
	}

	void handleJump(){
		if(Input.GetKeyUp(PlayerControls.instance.GetJump())){
			canAddForce = false;
		}else if(Input.GetKey(PlayerControls.instance.GetJump()) && forceAddedSoFar < maxAdditionalForce){
			velocity.y += additionalForce * Time.deltaTime;
			forceAddedSoFar += additionalForce * Time.deltaTime;
		}
	}

	void handleGravity(){
		// Example: with slowGravityVelocity 2, vertical speeds between -2 and 2 fall by
		// lightGravity per second instead of gravity.
		if(Mathf.Abs(velocity.y) < slowGravityVelocity){
			velocity.y -= lightGravity * Time.deltaTime;
		}else{
			velocity.y -= gravity * Time.deltaTime;
		}
	}

	private void deaccelerate(){
		movementLerp -= (1f / stopDuration) * Time.deltaTime;
		movementLerp = Mathf.Clamp(movementLerp, 0, 1);
	}

	void jump(){
		// Integer Random.Range excludes the upper bound, so the index stays inside jumpSFX.
		audio.PlayOneShot(jumpSFX[Mathf.RoundToInt(Random.Range(0,jumpSFX.Length))]);
		isJumping = true;
		canAddForce = true;
		forceAddedSoFar = 0f;
		velocity.y = initialJumpForce;
		//remember last horizontal velocity while jumping
		airVelocity = 0;
		airStartHorizontalVelocity = velocity.x;
	}

	public void SetHorizontalVelocityToZero(){
		velocity.x = 0;
		airVelocity = 0;
		airStartHorizontalVelocity = 0;
	}

	void setLandingVelocity(){
		// Air speed can exceed the ground limit, so it is clamped first; e.g. a max of 8 and a
		// velocity.x of -4 give movementLerp 0.5.
		velocity.x = Mathf.Clamp(velocity.x, -maxHorizontalSpeed, maxHorizontalSpeed);
		//calcuate what should be your lerped movement from this velocity
		if(velocity.x < 0){
			movementLerp = Mathf.InverseLerp(0,-maxHorizontalSpeed,velocity.x);
		}else if(velocity.x > 0){
			movementLerp = Mathf.InverseLerp(0,maxHorizontalSpeed,velocity.x);
		}else{
			movementLerp = 0;
		}

	}

	private void flip(){
		facingRight = !facingRight;
		Vector3 Scale = transform.localScale;
		Scale.x *= -1;
		transform.localScale = Scale;
	}
}
