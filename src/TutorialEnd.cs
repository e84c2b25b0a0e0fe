/*
 * When the balloon enters this trigger, freezes play by disabling player health and bow, camera
 * following and balloon movement. It then starts the overlay fade and loads level after
 * switchDuration seconds.
 */
using UnityEngine;

public class TutorialEnd : MonoBehaviour {
	public string level;
	private bool runTimer;
	public float switchDuration;
	private float switchTimer;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(runTimer){
			switchTimer -= Time.deltaTime;
		}

		if(runTimer && switchTimer <= 0){
			Application.LoadLevel(level);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Balloon"){
			GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerHealth>().enabled = false;
			GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerBow>().enabled = false;
			Camera.main.GetComponent<HotAirBalloonCamera>().enabled = false;
			// Disabling the camera script does not clear the camera rigidbody's velocity, so it is
			// zeroed here to stop the camera drifting.
			Camera.main.rigidbody2D.velocity = Vector2.zero;
			Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
			other.GetComponent<HotAirBalloonMovement>().enabled = false;
			runTimer = true;
			switchTimer = switchDuration;
		}
	}
}
