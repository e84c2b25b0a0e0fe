/*
 * Flies a hot air balloon from keyboard input by building a velocity in Update, which FixedUpdate
 * writes to the rigidbody. Vertical speed, horizontal speed and tilt each come from a fraction
 * that accelerate and desaccelerate move linearly over a set duration. Reversing sideways runs a
 * hard turn, which sheds speed linearly before normal shifting resumes. When airborne and still,
 * control passes to HotAirBalloonOscilation, which hands it back on a key press. On the ground,
 * pressing down calls ExitBalloon.
 */
using UnityEngine;

public class HotAirBalloonMovement : MonoBehaviour 
{
	public bool ForceOnlyUp;
	public Vector3 distanceToFloor;
	public Vector3 exitPos;
	public float returnToNormalRotationDuration;
	public float elevateChangeDirectionMinVelocity;
	public float elevateSpeed;
	public float elevateDuration;
	public float elevateBreakDuration;
	/// <summary>
	/// Vertical ease fraction; isGrounded zeroes it on touchdown unless jump is held.
	/// </summary>
	float elevateLerp;
	public float shiftSpeed;
	public float shiftRotation;
	public float shiftDuration;
	public float breakDuration;
	/// <summary>
	/// Horizontal speed fraction in 0..1; while shifting or braking, velocity.x is shiftSpeed times
	/// this value.
	/// </summary>
	float shiftAceleration;
	/// <summary>
	/// Tilt fraction; a hard turn can push it below zero, and taking its absolute value at the end
	/// of the turn keeps the tilt's size in the new direction.
	/// </summary>
	float rotationAcceleration;
	public float hardTurnStopSpeed;
	public float hardTurnNewLerp;
	public float hardTurnVelocity;
	public float hardTurnDuration;
	bool isHardTurning;
	public GameObject flame;
	/// <summary>
	/// Needs at least three entries: index 0 is used while descending, 1 while idle in the air and
	/// 2 while climbing.
	/// </summary>
	public float[] flameSizes;
	public bool IsColliding;

	Vector2 velocity;

	/// <summary>
	/// True only when airborne with none of jump, left, right or down held; the isGrounded call can
	/// also zero vertical motion.
	/// </summary>
	public bool IsStopping()
	{
		if (!Input.GetKey(PlayerControls.instance.GetJump()) &&
			!Input.GetKey(PlayerControls.instance.GetLeft()) &&
			!Input.GetKey(PlayerControls.instance.GetRight()) &&
			!Input.GetKey(PlayerControls.instance.GetDown()) &&
			!isGrounded())
		{
			return true;
		}
		return false;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The engine sound fades in at 0.5 per second up to 0.35 while speed exceeds 3, and fades
		// out otherwise.
		if(Mathf.Abs(velocity.magnitude) > 3)
		{
			audio.volume += .5f * Time.deltaTime;
			audio.volume = Mathf.Clamp(audio.volume, 0, .35f);
		}
		else
		{
			audio.volume -= .5f * Time.deltaTime;
		}

		// On the ground the balloon cannot drift sideways and eases its tilt back toward level;
		// pressing down exits.
		if(isGrounded())
		{
			forceStandardRotation();
			velocity.x = 0;
			shiftAceleration = 0;

			if(Input.GetKeyDown(PlayerControls.instance.GetDown()))
			{
				ExitBalloon();
			}
		}

		// A change of direction waits for the speed to drop: with threshold 1 and velocity.y at
		// -3, holding jump falls through to stopElevate, which slows the descent until velocity.y
		// passes -1, and then elevate(true) takes over.
		if(Input.GetKey(PlayerControls.instance.GetJump()) && velocity.y > -elevateChangeDirectionMinVelocity)
		{
			elevate(true);
			flame.transform.localScale = new Vector3(flameSizes[2], flameSizes[2],flame.transform.localScale.z);
		} 
		else if(!ForceOnlyUp && !isGrounded() && Input.GetKey(PlayerControls.instance.GetDown()) && velocity.y < elevateChangeDirectionMinVelocity) 
		{
			elevate(false);
			flame.transform.localScale = new Vector3(flameSizes[0], flameSizes[0], flame.transform.localScale.z);
		} 
		else if(!isGrounded()) 
		{
			stopElevate();
			flame.transform.localScale = new Vector3(flameSizes[1], flameSizes[1], flame.transform.localScale.z);
		}

		// Pressing toward the side opposite the current drift starts a hard turn, and normal
		// shifting resumes once velocity.x has crossed zero.
		if(!isGrounded() && !ForceOnlyUp)
		{
			if(Input.GetKey(PlayerControls.instance.GetLeft()))
			{
				if(velocity.x > 0)	
				{
					hardTurn(false);
				}
				else
				{
					if(isHardTurning)
					{
						Debug.Log("acceleration: " + shiftAceleration + " rotation: " + rotationAcceleration);
						rotationAcceleration = Mathf.Abs (rotationAcceleration);
						isHardTurning = false;
					}
					shift(false);
				}
			}
			else if(Input.GetKey(PlayerControls.instance.GetRight()))
			{
				if(velocity.x < 0)	
				{
					hardTurn(true);
				}
				else
				{
					if(isHardTurning)
					{
						Debug.Log("acceleration: " + shiftAceleration + " rotation: " + rotationAcceleration);
						rotationAcceleration = Mathf.Abs (rotationAcceleration);
						isHardTurning = false;
					}
					shift(true);
				}
			}
			else
			{
				stopShift();
			}
		}


		// IsColliding keeps the balloon from bobbing while it is pressed against a
		// BalloonCollider.
		if(!isGrounded() && !isMoving() && !IsColliding)
		{
			startOscilation();
		}

	}

	/// <summary>
	/// The rigidbody velocity is overwritten at every physics step, so only the velocity field
	/// moves the balloon.
	/// </summary>
	void FixedUpdate()
	{
		rigidbody2D.velocity = velocity;
	}

	void OnCollisionStay2D(Collision2D other)
	{
		if(other.gameObject.tag == "BalloonCollider")
		{
			IsColliding = true;

			velocity = new Vector2(0, Mathf.Clamp(velocity.y, -1, 1));
			shiftAceleration = 0;
			Camera.main.GetComponent<HotAirBalloonCamera>().StopMovement();
		}
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if(other.gameObject.tag == "BalloonCollider")
		{
			Camera.main.GetComponent<HotAirBalloonCamera>().enabled = true;
			IsColliding = false;
		}
	}


	public void DisableMovement()
	{
		audio.volume = 0;

		velocity.x = 0;
		velocity.y = 0;
		elevateLerp = 0;
		shiftAceleration = 0;
		rigidbody2D.velocity = Vector2.zero;
		this.enabled = false;
	}

	void forceStandardRotation()
	{
		// rotationAcceleration decays over returnToNormalRotationDuration. eulerAngles.z reads
		// 0..360, so z ≤ 15 is a small counterclockwise tilt and z ≥ 345 a small clockwise one,
		// each rescaled by the fraction; tilts in between are left unchanged.
		if(rotationAcceleration > 0)
			{
				desaccelerate (ref rotationAcceleration, returnToNormalRotationDuration);
			}
				if(transform.eulerAngles.z <= 15)
			{
				transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, shiftRotation * rotationAcceleration);
			}
				
				if(transform.eulerAngles.z >= 345)
				{
					transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, -shiftRotation * rotationAcceleration);
				}

		
	}



	public void ExitBalloon()
	{	
		GameObject.Find("Great Sky Music Player").audio.enabled = false;
		audio.volume = 0;
		GameObject player = GameObject.FindGameObjectWithTag("PlayerObject");
		player.GetComponent<PlayerMovement>().ExitHotAirBalloon(transform.position + exitPos);
		// PlayerStickToBalloon must be off before unparenting, or its Update would keep writing
		// the old local offset as the player's world position.
		player.GetComponent<PlayerStickToBalloon>().enabled = false;
		player.transform.parent = null;
		player.transform.eulerAngles = new Vector3(0,0,0);

		transform.GetComponent<PolygonCollider2D>().enabled = false;
		transform.rigidbody2D.isKinematic = true;
		
		transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0);
		
		transform.GetComponent<HotAirBalloonMovement>().enabled = false;


		Camera.main.GetComponent<NormalCamera>().enabled = true;
		Camera.main.GetComponent<HotAirBalloonCamera>().enabled = false;
		transform.GetChild(0).gameObject.SetActive(true);

	}

	/// <summary>
	/// Exact comparison; both eases come to rest at exactly zero speed, which starts the bobbing.
	/// </summary>
	bool isMoving()
	{
		if(velocity.x != 0 || velocity.y != 0)	
		{
			return true;
		}
		return false;
	}

	void startOscilation()
	{
		GetComponent<HotAirBalloonOscilation>().enabled = true;
		this.enabled = false;
	}

//==============================Movement==============================
	void elevate(bool up)
	{
		// Mathfx.Hermite, with endpoints 0 and ±elevateSpeed, turns elevateLerp into velocity.y;
		// the up argument picks the sign.
		if(elevateLerp < 1)	
		{
			accelerate(ref elevateLerp, elevateDuration);
		}
		
		if(up)
		{
			velocity.y = Mathfx.Hermite(0 , elevateSpeed, elevateLerp);
		}
		else
		{
			velocity.y = Mathfx.Hermite(0 , -elevateSpeed, elevateLerp);
		}


	}

	void shift(bool right)
	{
		if(shiftAceleration < 1)	
		{
			accelerate(ref shiftAceleration, shiftDuration);
		}
		
		if(rotationAcceleration < 1)
		{
			accelerate(ref rotationAcceleration, shiftDuration);
		}

		if(right)
		{
		velocity.x = shiftSpeed * shiftAceleration;
			transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, -shiftRotation * rotationAcceleration);
		}
		else
		{
			velocity.x = -shiftSpeed * shiftAceleration;
			transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, shiftRotation * rotationAcceleration);
		}

	}

	void hardTurn(bool right)
	{
		isHardTurning = true;
		setAfterHardTurnAcceleration();
		if(right)
		{
			// Speed changes by shiftSpeed every hardTurnDuration seconds, so a drift at full
			// shiftSpeed reaches zero after hardTurnDuration. The tilt fraction falls over the
			// same time and may pass zero.
			velocity.x += shiftSpeed / hardTurnDuration * Time.deltaTime;
			desaccelerate (ref rotationAcceleration, hardTurnDuration);
			transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, shiftRotation * rotationAcceleration);
		}
		else
		{
			velocity.x -= shiftSpeed / hardTurnDuration * Time.deltaTime;
			desaccelerate (ref rotationAcceleration, hardTurnDuration);
				transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, -shiftRotation * rotationAcceleration);
		}
	}

	void setAfterHardTurnAcceleration()
	{
		// Each hard-turn frame resets the speed fraction to hardTurnNewLerp, so the first shift
		// after the turn starts at shiftSpeed times hardTurnNewLerp.
		shiftAceleration = hardTurnNewLerp;
		if(Input.GetKeyUp(PlayerControls.instance.left) || Input.GetKeyUp(PlayerControls.instance.right))
		{
			shiftAceleration = getCurrentAceleration(velocity.x);
		}
	}

	float getCurrentAceleration(float velocity)
	{
		return Mathf.InverseLerp(0, Mathf.Abs(velocity), Mathf.Abs(velocity));
	}

	void stopElevate()
	{
		if(elevateLerp > 0)	
		{
			desaccelerate(ref elevateLerp, elevateDuration);
		}
		if(velocity.y > 0)
		{
			velocity.y = Mathfx.Hermite(0 , elevateSpeed, elevateLerp);
		}
		else
		{
			velocity.y = Mathfx.Hermite(0 , -elevateSpeed, elevateLerp);
		}



	}

	void stopShift()
	{
		if(shiftAceleration > 0)	
		{
			desaccelerate(ref shiftAceleration, breakDuration);
			shiftAceleration = Mathf.Clamp(shiftAceleration, 0, 1);
		}

		if(rotationAcceleration > 0)	
		{
			desaccelerate(ref rotationAcceleration, breakDuration);
		}
		
		if(velocity.x > 0)
		{
			velocity.x = shiftSpeed * shiftAceleration;
			transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, -shiftRotation * rotationAcceleration);
		}
		else
		{
			velocity.x = -shiftSpeed * shiftAceleration;
			transform.eulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, shiftRotation * rotationAcceleration);
		}
	}

	/// <summary>
	/// Moves value by Time.deltaTime/duration, so 0 reaches 1 in duration seconds; with duration 2
	/// at 60 fps that is about 0.0083 per frame. The result is clamped to -1..1.
	/// </summary>
	void accelerate(ref float value, float duration)
	{
		value +=  1/duration * Time.deltaTime;
		value = Mathf.Clamp(value, -1, 1);
	}

	void desaccelerate(ref float value, float duration)
	{
		value -=  1/duration * Time.deltaTime;
		value = Mathf.Clamp(value, -1, 1);

	}

	bool isGrounded ()
	{
		// Linecasts from the pivot to pivot plus distanceToFloor on the Ground layer. Unless jump
		// is held, a hit also cancels vertical motion and its ease, so every call can change
		// velocity.
		if(Physics2D.Linecast(transform.position, transform.position + distanceToFloor, 1 << LayerMask.NameToLayer("Ground")))
		{
			if(!Input.GetKey(PlayerControls.instance.GetJump()))
			{
				velocity.y = 0;
				elevateLerp = 0;
			}
			return true;
		}
		return false;
	}


}
