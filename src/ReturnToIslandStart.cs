/*
 * After StartReturn, waits waitDuration seconds, then puts the player back at islandStartPos with
 * health, arrows and controls restored. It also moves the camera there, starts enemy respawn and
 * disables itself until StartReturn runs again.
 */
using UnityEngine;

public class ReturnToIslandStart : MonoBehaviour {

	public Vector3 islandStartPos;
	public float waitDuration;
	private float timer;
	private bool isReturning;

	private GameObject player;

	void Start () {
		// The player is cached at Start because a tag search skips inactive objects, and this
		// reference is used to reactivate the player below.
		player = GameObject.FindGameObjectWithTag("PlayerObject");
	}
	
	void Update () {
		if(isReturning){
			timer -= Time.deltaTime;
			if(timer < 0){
				Camera.main.GetComponentInChildren<FadeObject>().StartFadeIn();
				player.transform.position = islandStartPos;
				Camera.main.GetComponent<CameraChangeLocation>().ChangePos(player.transform.position + new Vector3(0,7,-10));
				player.SetActive(true);
				player.GetComponent<PlayerHealth>().RestoreHealth();
				player.GetComponent<PlayerBow>().enabled = true;
				player.GetComponent<PlayerHealth>().enabled = true;
				player.GetComponent<PlayerBow>().PlayerArrows = player.GetComponent<PlayerBow>().MaxArrows;
				player.GetComponent<PlayerMovement>().enabled = true;
				player.GetComponent<PlayerRespawn>().StartEnemyRespawn();
				GameObject.Find("Island Music Player").audio.enabled = false;
				enabled = false;
			}
		}
	}

	public void StartReturn(){
		timer = waitDuration;
		isReturning = true;
		enabled = true;
	}
}
