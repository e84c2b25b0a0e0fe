/*
 * Lets the player board the balloon, either by standing grounded in the trigger and pressing jump,
 * or through a one-time forced entry about 0.2 seconds after start. Boarding reparents the player
 * to the balloon, turns on the balloon's collider, physics and movement, and swaps the camera from
 * NormalCamera to HotAirBalloonCamera. The entrance then deactivates itself.
 */
using UnityEngine;

//This code when the player wants to go TO the balloon (which is attached to its prefab and not added to the actual scene.

public class HotAirBalloonEntrance : MonoBehaviour
{
	public Vector3 entranceLocalPos;

	private float enterTimer = 0.2f;
	public bool forceEnterOnStart;
	public bool hasForcedEnter;

	public GameObject player;


	void Update()
	{

		enterTimer -= Time.deltaTime;
		if(forceEnterOnStart && enterTimer <= 0f && !hasForcedEnter)
		{
			enterBalloon();
			hasForcedEnter = true;
		}
	}


	void OnTriggerStay2D(Collider2D other)
	{
		// GetKeyDown is true only on the frame the key goes down, so holding jump inside the
		// trigger doesn't repeat the entry; the music starts only on this manual path.
		if(other.tag == "PlayerObject" && other.GetComponent<PlayerMovement>().IsGrounded() && Input.GetKeyDown(PlayerControls.instance.GetJump()))
		{
			enterBalloon();
			
			GameObject.Find("Great Sky Music Player").audio.enabled = true;
			GameObject.Find("Great Sky Music Player").audio.Play();
		}
	}


	void enterBalloon()
	{
		player.transform.parent = transform.parent;

		player.GetComponent<PlayerMovement>().EnterHotAirBalloon(entranceLocalPos);
		player.GetComponent<PlayerStickToBalloon>().enabled = true;

		transform.parent.GetComponent<PolygonCollider2D>().enabled = true;
		transform.parent.rigidbody2D.isKinematic = false;
		transform.parent.GetComponent<HotAirBalloonMovement>().enabled = true;

		Camera.main.GetComponent<NormalCamera>().enabled = false;
		Camera.main.GetComponent<HotAirBalloonCamera>().enabled = true;

		// Deactivating this object stops both the trigger and the forced entry from running again.
		this.gameObject.SetActive(false);
	}
}
