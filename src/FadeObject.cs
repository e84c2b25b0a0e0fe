/*
 * Drives a SpriteRenderer's alpha from Update according to a state that other scripts set through
 * StartFadeOut and StartFadeIn. Fading out raises alpha until it reaches 1 and stops in dark,
 * while fading in lowers it until 0 and stops in none.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour {
	public enum fadeState{
		dark,
		fadeIn,
		fadeOut,
		none
	}

	public fadeState state = fadeState.none;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		switch(state){
		case fadeState.fadeOut:
			fadeOut();
			break;
		case fadeState.fadeIn:
			fadeIn();
			break;
		}
	}

	public void StartFadeOut(){
		state = fadeState.fadeOut;
	}

	private void fadeOut(){
		// Alpha changes by 0.5 per second, so a full sweep between 0 and 1 takes about two
		// seconds.
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a+0.5f*Time.deltaTime);
		if(GetComponent<SpriteRenderer>().color.a >= 1)
			state = fadeState.dark;

	}

	public void StartFadeIn(){
		state = fadeState.fadeIn;	
	}
	
	private void fadeIn(){
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a-0.5f*Time.deltaTime);
		if(GetComponent<SpriteRenderer>().color.a <= 0)
			state = fadeState.none;
	}
}
