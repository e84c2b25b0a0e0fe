/*
 * When the balloon enters this trigger, activates lateWall, releases the camera zoom lock and the
 * balloon's ForceOnlyUp, and starts the area music.
 */
using UnityEngine;

public class GreatSkyStart : MonoBehaviour {

	public GameObject lateWall;

	void OnTriggerEnter2D(Collider2D other)
	{
		// Unity still sends trigger events to disabled scripts, so the enabled check keeps this
		// from running twice.
		if (enabled && other.tag == "Balloon")
		{
			lateWall.SetActive(true);
			Camera.main.GetComponent<HotAirBalloonCamera>().forceNoZoom = false;
			GameObject.FindGameObjectWithTag("Balloon").GetComponent<HotAirBalloonMovement>().ForceOnlyUp = false;
			GameObject.Find ("Great Sky Music Player").audio.enabled = true;
			GameObject.Find ("Great Sky Music Player").audio.Play();
			this.enabled = false;
		}
	}
}
