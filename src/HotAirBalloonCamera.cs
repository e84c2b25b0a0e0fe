/*
 * Camera controller for the balloon ride. On enable it records the current orthographic size, then
 * Update eases the zoom toward cameraZoom over zoomDuration seconds. FixedUpdate moves the
 * camera's own rigidbody at the balloon's velocity. Once the zoom finishes, isOutOfBounds can
 * switch it to chaseSpeed times that velocity, and while the balloon reports IsStopping the camera
 * slows down on its own instead. StopMovement zeroes the velocity and disables the component.
 */
using UnityEngine;

public class HotAirBalloonCamera : MonoBehaviour
{
	public bool forceDisenable;

	private GameObject balloon;

	public bool forceNoZoom;
	public float cameraZoom;
	public float zoomDuration;
	private float startZoom;
	private float zoomLerp;

	public float chaseSpeed;
	public float stopSpeed;

	public float viewportLimitX;
	public float viewporLimitY;

	void OnEnable()
	{
		balloon = GameObject.FindGameObjectWithTag("Balloon");
		startZoom = Camera.main.orthographicSize;
		zoomLerp = 0;
	}

	// Use this for initialization
	void Start()
	{

	}


	public void StopMovement()
	{
		rigidbody2D.velocity = new Vector2(0, 0);	
		enabled = false;
	}


	void Update()
	{
		// Disabling stops later Update calls, but this frame's zoom step still runs.
		if(forceDisenable)
		{
			enabled = false;	
		}

		if(zoomLerp != 1f & !forceNoZoom)
		{
			zoomOut();
		}
	}

	void FixedUpdate()
	{
		if(zoomLerp == 1f && isOutOfBounds() && !balloon.GetComponent<HotAirBalloonMovement>().IsStopping())
		{
			rigidbody2D.velocity = balloon.rigidbody2D.velocity * chaseSpeed;
		}
		else if(!balloon.GetComponent<HotAirBalloonMovement>().IsStopping())
		{
			rigidbody2D.velocity = balloon.rigidbody2D.velocity;
		}
		else
		{
			desaccelerate();
		}
	}


	private void zoomOut()
	{
		// With zoomDuration 2, zoomLerp grows by 0.5 per second and reaches 1 after two seconds;
		// the clamp makes it land on exactly 1, which FixedUpdate tests.
		zoomLerp += (1 / zoomDuration) * Time.deltaTime;
		zoomLerp = Mathf.Clamp(zoomLerp, 0f, 1f);

		Camera.main.orthographicSize = Mathfx.Hermite(startZoom, cameraZoom, zoomLerp);
	}


	private void desaccelerate()
	{
		Vector2 velocity = rigidbody2D.velocity;

		// A magnitude is never negative, so only the second branch can run; it takes at most
		// stopSpeed per second off each axis, toward 0 from either side.
		if(velocity.magnitude < 0)
		{
			rigidbody2D.velocity += (Vector2.one * stopSpeed * Time.deltaTime);
			rigidbody2D.velocity = new Vector2(Mathf.Clamp(rigidbody2D.velocity.x, float.NegativeInfinity, 0), 
											   Mathf.Clamp(rigidbody2D.velocity.y, float.NegativeInfinity, 0));
		}
		else if(rigidbody2D.velocity.magnitude > 0)
		{
			float step = stopSpeed * Time.deltaTime;
			// For example, velocity (3, -0.1) with stopSpeed 5 and deltaTime 0.02 gives step 0.1;
			// subtracting (0.1, -0.1) leaves (2.9, 0).
			rigidbody2D.velocity -= new Vector2(Mathf.Clamp(velocity.x, -step, step), Mathf.Clamp(velocity.y, -step, step));
		}
	}
	


	bool isOutOfBounds()
	{
		Vector3 viewportPointOfBalloon = Camera.main.WorldToViewportPoint(balloon.transform.position);

		// Returns false only when the balloon is inside a margin near an edge and moving back
		// toward the centre; any other position or heading returns true.
		if(viewportPointOfBalloon.x < viewportLimitX && balloon.rigidbody2D.velocity.x > 0 ||
		   viewportPointOfBalloon.x > 1 - viewportLimitX && balloon.rigidbody2D.velocity.x < 0 ||
		   viewportPointOfBalloon.y < viewporLimitY && balloon.rigidbody2D.velocity.y > 0 ||
		   viewportPointOfBalloon.y > 1 - viewporLimitY && balloon.rigidbody2D.velocity.y < 0)
		{
			return false;	
		}

		return true;
	}

}
