/*
 * Fades this object's sprite out and then destroys the object, starting once the object tagged
 * PlayerObject has risen above the y field.
 */
using UnityEngine;

public class ControlFade : MonoBehaviour {

	public float y;

	private GameObject player;
	private bool fade;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("PlayerObject");
	}
	
	// Update is called once per frame
	void Update () {
		if(!fade){
			if(player.transform.position.y > y){
				// The flag latches, so the fade continues even if the player drops back below y.
				fade = true;
			}
		}
		if(fade){
			fadeOut();
		}
	}

	void fadeOut(){
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a - 0.5f * Time.deltaTime);
		if(GetComponent<SpriteRenderer>().color.a <= 0){
			Destroy(gameObject);
		}
	}
}
