/*
 * Falls at the speed set by SetSpeed and destroys itself once it is 0.2 of a viewport below the
 * screen.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

	private float speed;

	public void SetSpeed(float thisSpeed){
		speed = thisSpeed;
	}
	
	// Use this for initialization
	void Start () {
		// Overrides the spawn position, placing the drop above the view at a random horizontal
		// spot.
		transform.position = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.1f,0.9f),1.2f, 1));
	}
	
	// Update is called once per frame
	void Update () {
		transform.position -= new Vector3(0,speed) * Time.deltaTime;

		if(hasFallenOffScreen())
			Destroy(gameObject);
		
	}

	private bool hasFallenOffScreen(){
		if(Camera.main.WorldToViewportPoint(transform.position).y < -0.2f)
			return true;

		else
			return false;	
	}
}
