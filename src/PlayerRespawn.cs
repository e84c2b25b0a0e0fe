using UnityEngine;

public class PlayerRespawn : MonoBehaviour {

	public bool RespawnEnemies;
	private float enemyRespawnTimer;

	public GameObject secondaryAudioPlayer;
	public AudioClip fallSound;

	//Respawn
	public int respawnDamage;
	public float respawnLocationDelay;

	//if the player falls beneath this viewport y, it means he fell off the pltform
	public float respawnViewportY;

	public Vector3 respawnDiff;

	public float respawnWait;
	public float reviveWait;

	public Vector3 balloonReviveDiff;

	public Vector3 balloonStartPos;

	//shared
	private bool isRespawning;
	private Vector3 respawnPoint;
	private float respawnTimer;
	private float respawnLocationDelayTimer;

	//Revive
	public GameObject lastRevivePoint;
	public RuntimeAnimatorController normalAnim;
	private bool isReviving;
	private bool isBalloon;

	// Use this for initialization
	void Start () {
		respawnLocationDelayTimer = respawnLocationDelay;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isReviving){
			if(!isRespawning){
				//keep saving players position
				if(GetComponent<PlayerMovement>().IsGrounded()){
					// The respawn point only updates after being grounded for respawnLocationDelay
					// seconds, so a brief touch on an edge is not saved.
					respawnLocationDelayTimer -= Time.deltaTime;
					if(respawnLocationDelayTimer <= 0){
						respawnPoint = transform.position;
						respawnLocationDelayTimer = respawnLocationDelay;
					}
				}
				//check if he's fell off the platform
				if(playerViewportPos().y < respawnViewportY){
					//fell off, start respawning
					startRespawn();
				}
			}else{
				respawnTimer -= Time.deltaTime;
				if(respawnTimer <= 0){
					respawn();
				}
			}
		}else{
			// Revive and respawn share respawnTimer. Only one of them runs at a time, and revive
			// takes priority.
			respawnTimer -= Time.deltaTime;
			if(respawnTimer <= 0){
				revive();
			}
		}
	}

	void LateUpdate(){
		enemyRespawnTimer -= Time.deltaTime;
		// RespawnEnemies stays true for about 0.1 s so enemies have several frames in which to see
		// it.
		if(enemyRespawnTimer <= 0){
			if(RespawnEnemies){
				RespawnEnemies = false;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "RespawnPoint"){
			lastRevivePoint = other.gameObject;
		}
	}

	private void startRespawn(){
		//play the falling sound
		secondaryAudioPlayer.audio.PlayOneShot(fallSound);
		isRespawning = true;
		respawnTimer = respawnWait;
		//disable the camera and movement
		Camera.main.GetComponent<NormalCamera>().enabled = false;
		GetComponent<PlayerMovement>().enabled = false;
	}

	private void respawn(){
		PlayerHealth.instance.ReduceHealth(respawnDamage);
		GetComponent<PlayerMovement>().SetVelocityToZero();
		// The fall costs respawnDamage hearts. That can kill the player, which then starts a
		// revive on the next frame.
		transform.position = respawnPoint + respawnDiff;
		isRespawning = false;
		//re-enable camera and movement
		Camera.main.GetComponent<NormalCamera>().enabled = true;
		GetComponent<PlayerMovement>().enabled = true;
	}

	public void StartRevive(bool isInBallon){
		isBalloon = isInBallon;
		//fade
		Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
		isReviving = true;
		respawnTimer = reviveWait;
	}

	private void revive(){
		//fade
		Camera.main.GetComponentInChildren<FadeObject>().StartFadeIn();
		isReviving = false;
		GetComponent<PlayerBow>().enabled = true;
		GetComponent<PlayerHealth>().enabled = true;
		//restore health
		GetComponent<PlayerHealth>().RestoreHealth();
		GetComponent<Animator>().runtimeAnimatorController = normalAnim;
		if(!isBalloon){
			GetComponent<PlayerMovement>().SetVelocityToZero();
			// With no checkpoint reached, the player comes back at the last spot it stood on.
			transform.position = (lastRevivePoint != null ? lastRevivePoint.transform.position : respawnPoint) + respawnDiff;
			GetComponent<PlayerMovement>().enabled = true;
			//put the camera back
			Camera.main.transform.position = transform.position + new Vector3(0,7,-10);
		}else{
			//balloon revive
			GameObject thisBall = GameObject.FindGameObjectWithTag("Balloon");
			// With no checkpoint reached, the balloon goes back to its start point.
			if(lastRevivePoint != null){
				thisBall.transform.position = lastRevivePoint.transform.position + balloonReviveDiff;
				thisBall.GetComponent<HotAirBalloonMovement>().ExitBalloon();
				Camera.main.GetComponent<HotAirBalloonCamera>().enabled = false;
				Camera.main.GetComponent<NormalCamera>().enabled = true;
				Camera.main.GetComponent<CameraChangeLocation>().ChangePos(transform.position + new Vector3(0,7,-10));
			}else{
				//respawn to the balloons initial position
				thisBall.transform.position = balloonStartPos;
				thisBall.GetComponent<HotAirBalloonMovement>().enabled = true;
				Camera.main.GetComponent<CameraChangeLocation>().ChangePos(transform.position + new Vector3(0,7,-10));
			}

		}
		StartEnemyRespawn();
	}

	public void StartEnemyRespawn(){
		RespawnEnemies = true;
		enemyRespawnTimer = 0.1f;
	}

	private Vector3 playerViewportPos(){
		return Camera.main.WorldToViewportPoint(transform.position);
	}
}
