/*
 * Moves the sprite straight down every frame and, once it is more than lifeDistance from where it
 * started, fades its alpha and destroys the object when alpha reaches zero.
 */
using UnityEngine;

public class FallingWater : MonoBehaviour {
	public float speed;
	public float lifeDistance;
	public float fadeDuration;

	private Vector3 startPos;
	private bool isFading;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += Vector3.down*speed*Time.deltaTime;

		if(Vector3.Distance(transform.position, startPos) > lifeDistance)
			isFading = true;

		if(isFading)
			fade();
	}

	void fade(){
		// Alpha drops by 0.5/fadeDuration per second, so with fadeDuration 2 and a starting alpha
		// of 1, fading takes four seconds.
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a-0.5f/fadeDuration*Time.deltaTime);
		if(GetComponent<SpriteRenderer>().color.a <= 0){
			Destroy(gameObject);
		}
	}
}
