/*
 * When the balloon enters this trigger, fades the camera overlay and loads level after wait
 * seconds.
 */
using UnityEngine;

public class SwitchToLevel : MonoBehaviour {
	public string level;
	public float wait;
	private float timer;
	private bool runTimer;

	// Use this for initialization
	void Start () {
		// The timer is set only in Start, so later trigger entries do not restart the countdown.
		timer = wait;	
	}
	
	// Update is called once per frame
	void Update () {
		if(runTimer){
			timer -= Time.deltaTime;
			if(timer <= 0){
				Application.LoadLevel(level);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Balloon"){
			runTimer = true;
			Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
		}
	}
}
