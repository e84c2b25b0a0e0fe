/*
 * Bobs a resting balloon down from the position it had when enabled, using a Mathfx.Hermite offset
 * between 0 and distance. Each leg takes oscilationDuration seconds, and control returns to
 * HotAirBalloonMovement as soon as a movement key is pressed.
 */
using UnityEngine;

public class HotAirBalloonOscilation : MonoBehaviour 
{
	public float oscilationDuration;
	public float distance;

	float lerpValue;
	Vector3 startPos;
	bool goingDown;

	void OnEnable()
	{
		lerpValue = 0;
		startPos = transform.position;
		goingDown = true;
	}

	void Update()
	{
		if(getAnyMovementInput())
		{
			renableMovement();
		}

		if(goingDown)
		{
			lerpValue += 1/oscilationDuration * Time.deltaTime;
		}
		else
		{
			lerpValue -= 1/oscilationDuration * Time.deltaTime;
		}
		lerpValue = Mathf.Clamp(lerpValue, 0 , 1);

		transform.position = startPos - new Vector3(0,Mathfx.Hermite(0 , distance, lerpValue));
		// Exact equality works because the Clamp above pins the value to exactly 0 or 1 at the
		// ends.
		if(lerpValue == 1)
		{
			goingDown = false;
		}
		else if(lerpValue == 0)
		{
			goingDown = true;
		}
	}


	bool getAnyMovementInput()
	{
		if(Input.GetKeyDown(PlayerControls.instance.GetJump()) ||
			Input.GetKeyDown(PlayerControls.instance.GetLeft()) ||
			Input.GetKeyDown(PlayerControls.instance.GetRight()) ||
			Input.GetKeyDown(PlayerControls.instance.GetDown()))
		{
			return true;
		}
		return false;
	}

	void renableMovement()
	{
		GetComponent<HotAirBalloonMovement>().enabled = true;
		this.enabled = false;
	}
}
