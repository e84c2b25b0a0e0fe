/*
 * Pins the object at the local offset it had when enabled.
 */
using UnityEngine;

public class PlayerStickToBalloon : MonoBehaviour 
{
	Vector3 balloonPos;

	void OnEnable()
	{
		balloonPos = transform.localPosition;
	}

	void Update()
	{
		transform.localPosition = balloonPos;
	}
}
