/*
 * Moves the object down by distance and back up, taking oscilationDuration seconds each way, along
 * the curve from Mathfx.Hermite.
 */
using UnityEngine;

public class ItOscilate : MonoBehaviour {

	public float oscilationDuration;
	public float distance;

	private float lerpValue;

	private Vector3 startPos;

	bool goingDown;

	// Use this for initialization
	void Start () {
		lerpValue = 0f;
		startPos = transform.position;

		goingDown = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (goingDown)
		{
			lerpValue += 1f / oscilationDuration * Time.deltaTime;
		}
		else
		{
			lerpValue -= 1f / oscilationDuration * Time.deltaTime;
		}
		// Clamping makes lerpValue hit exactly 0 or 1, so the equality checks below can flip the
		// direction.
		lerpValue = Mathf.Clamp(lerpValue,0f,1f);

		transform.position = startPos - new Vector3(0f, Mathfx.Hermite(0f,distance, lerpValue));

		if (lerpValue == 1f)
		{
			goingDown = false;
		}
		else if (lerpValue == 0f)
		{
			goingDown = true;
		}
	}
}
