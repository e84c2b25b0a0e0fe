/*
 * Moves a background layer by velocityFactor times the main camera's motion, and needs an object
 * tagged Balloon to exist at Start.
 */
using UnityEngine;

public class ParallaxScrolling : MonoBehaviour {

	public float velocityFactor;
	private bool hasSetNewDiffPos;

	private HotAirBalloonMovement balloon;


	void Start () {
		balloon = GameObject.FindGameObjectWithTag("Balloon").GetComponent<HotAirBalloonMovement>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!Camera.main.GetComponent<CameraChangeLocation>().isChangingCameraPos){
			hasSetNewDiffPos = false;
			if(Camera.main.GetComponent<NormalCamera>().enabled)
				transform.position += Camera.main.GetComponent<NormalCamera>().CameraMovement * velocityFactor;
		}
		else{
			// hasSetNewDiffPos makes the camera's relocation offset apply only once per
			// relocation, and it is cleared as soon as the move ends.
			if(!hasSetNewDiffPos){
				transform.position += Camera.main.GetComponent<CameraChangeLocation>().NewPosDiff() * velocityFactor;
				hasSetNewDiffPos = true;
			}
		}
	}

	void FixedUpdate(){
		if(!Camera.main.GetComponent<CameraChangeLocation>().isChangingCameraPos){
			if(Camera.main.GetComponent<HotAirBalloonCamera>().enabled){
				rigidbody2D.velocity = Camera.main.rigidbody2D.velocity * velocityFactor;
			}

			// This check comes after the velocity copy, so a colliding balloon leaves the layer at
			// rest.
			if(balloon.IsColliding){
				rigidbody2D.velocity = Vector2.zero;
			}
		}
	}
}
