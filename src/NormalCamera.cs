/*
 * Follow camera for normal play. It moves at a fixed speed whenever the player's viewport position
 * crosses the top, bottom or side limits. On enable it eases the orthographic size between
 * startZoom and cameraZoom through Mathfx.Hermite as zoomLerp falls from 1 to 0. CameraMovement
 * holds how far the camera moved this frame.
 */
using UnityEngine;

public class NormalCamera : MonoBehaviour
{
	public float speed;
	public float topViewportLimitY;
	public float bottomViewportLimitY;
	public float viewportLimitX;

	private GameObject player;

	public float cameraZoom;
	public float zoomDuration;
	private float startZoom;
	private float zoomLerp;

	public Vector3 CameraMovement;

	void OnEnable()
	{
		startZoom = Camera.main.orthographicSize;
		// Starting at 1 makes zoomIn run every frame until zoomLerp counts down to 0.
		zoomLerp = 1f;
	}

	// Use this for initialization
	void Start()
	{
		player =  GameObject.FindGameObjectWithTag("PlayerObject");
	}
	
	// Update is called once per frame
	void Update()
	{
		if(zoomLerp != 0)
		{
			zoomIn();
		}

		// Each call to playerViewportPos recomputes the projection; vertical and horizontal moves
		// can both happen in the same frame, and CameraMovement sums them.
		CameraMovement = Vector3.zero;
		if(playerViewportPos().y > topViewportLimitY)
		{
			move(Vector3.up);
		}
		else if(playerViewportPos().y < bottomViewportLimitY)
		{
			move(Vector3.down);
		}

		if(playerViewportPos().x < viewportLimitX)
		{
			move(Vector3.left);
		}
		else if(playerViewportPos().x > 1 - viewportLimitX)
		{
			move(Vector3.right);
		}
	}


	void zoomIn()
	{
		// With zoomDuration 0.5, zoomLerp falls by 2 per second, so the ease takes half a second;
		// the clamp stops it at exactly 0, which ends the check in Update.
		zoomLerp -= (1 / zoomDuration) * Time.deltaTime;
		zoomLerp = Mathf.Clamp(zoomLerp, 0f, 1f);

		Camera.main.orthographicSize = Mathfx.Hermite(cameraZoom, startZoom, zoomLerp);
	}

	void move(Vector3 direction)
	{
		transform.position += direction * speed * Time.deltaTime;
		// Adds up this frame's displacement; for example, moving up and left in one frame with
		// speed 10 and deltaTime 0.02 gives (-0.2, 0.2, 0).
		CameraMovement += direction * speed * Time.deltaTime;
	}

	bool inViewportLimits()
	{
		// True only when the player is strictly inside all four limits.
		if(playerViewportPos().y < topViewportLimitY &&
		   playerViewportPos().y > bottomViewportLimitY &&
		   playerViewportPos().x > viewportLimitX && 
		   playerViewportPos().x < 1 - viewportLimitX)
		{
			return true;
		}

		return false;
	}


	Vector3 playerViewportPos()
	{
		return Camera.main.WorldToViewportPoint(player.transform.position);
	}

}
