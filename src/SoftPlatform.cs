/*
 * Makes the parent's BoxCollider2D solid only while the player, having entered this trigger from
 * above, stays inside it; pressing down turns it off again.
 */
using UnityEngine;

public class SoftPlatform : MonoBehaviour
{
		GameObject player;

		// Use this for initialization
		void Start ()
		{
				player = GameObject.FindGameObjectWithTag ("PlayerObject");
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (transform.parent.GetComponent <BoxCollider2D> ().enabled && Input.GetKeyDown (PlayerControls.instance.GetDown ())) {
						enablePlatform (false);
				}
		}

		void OnTriggerEnter2D (Collider2D other)
		{
				if (other.tag == "PlayerObject" && isPlayerAbovePlatform ()) {
						enablePlatform (true);
				}
		}

		void OnTriggerExit2D (Collider2D other)
		{
				if (other.tag == "PlayerObject") {
						enablePlatform (false);
				}
		}

		bool isPlayerAbovePlatform ()
		{
				Vector3 playerPos = player.transform.position;
				// Above means the player's bottom edge, estimated as position minus half its
				// scale, is higher than the parent's pivot.
				if (playerPos.y - player.transform.localScale.y / 2 > transform.parent.position.y) {
						return true;
				}
				return false;
		}

		void enablePlatform (bool enable)
		{
				transform.parent.GetComponent <BoxCollider2D> ().enabled = enable;
		}
}
