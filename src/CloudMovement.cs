using UnityEngine;

public class CloudMovement : MonoBehaviour {
	public bool moveLeft;
	public float speed;
	
	// Update is called once per frame
	void Update () {
		// Speed is in world units per second, scaled by deltaTime, so the drift does not depend on
		// frame rate.
		if(!moveLeft)
			transform.position += Vector3.right*speed*Time.deltaTime;
		else
			transform.position += Vector3.left*speed*Time.deltaTime;
	}
}
