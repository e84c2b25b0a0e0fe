/*
 * Tracks the player's hearts, draws them as full and empty icons, and handles death. A hit through
 * ReduceHealth sets the sprite's alpha to 0.5 and ignores further hits until Update's countdown
 * from invunerableDuration ends. At zero hearts, die swaps in the death animator, stops movement
 * and shooting, and calls PlayerRespawn.StartRevive.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public static PlayerHealth instance;
	public RuntimeAnimatorController death;
	public AudioClip playerHitClip;

	public int maxPlayerHearts;
	public int playerHearts;
	public float heartSize;
	public Vector2 heartScreenStartPos;
	public float distanceBetweenHearts;

	public Texture2D heart;
	public Texture2D emptyHeart;

	public float invunerableDuration;
	private float invunerableTimer;
	public bool Invunerable;

	void Awake(){
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if(Invunerable){
			invunerableTimer -= Time.deltaTime;		
			if(invunerableTimer < 0){
				GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
				Invunerable = false;
			}
		}
		//die
		if(playerHearts <= 0){
			die();
		}
	}

	void OnGUI(){
		drawHearts();
	}

	private void die(){
		GetComponent<Animator>().runtimeAnimatorController = death;
		GetComponent<Animator>().speed = 1;
		GetComponent<PlayerMovement>().enabled = false;
		GetComponent<PlayerBow>().enabled = false;
		bool isBalloon = false;
		// An enabled balloon movement component means the player died riding it; the flag tells
		// StartRevive which revive path to take.
		if(GameObject.FindGameObjectWithTag("Balloon").GetComponent<HotAirBalloonMovement>().enabled){
			Debug.Log ("is in balloon");
			isBalloon = true;
			GameObject.FindGameObjectWithTag("Balloon").GetComponent<HotAirBalloonMovement>().DisableMovement();
		}
		GetComponent<PlayerRespawn>().StartRevive(isBalloon);
		// Turning this component off stops Update, so die runs only once; PlayerRespawn.revive
		// re-enables it and refills the hearts.
		enabled = false;
	}

	public void RestoreHealth(){
		playerHearts = maxPlayerHearts;
	}

	private void drawHearts(){
		for(int i = 0; i < maxPlayerHearts; i++){
			// Example: maxPlayerHearts 4 and playerHearts 1 draw slot 0 full and slots 1 to 3
			// empty, each shifted by distanceBetweenHearts.
			Rect heartRect = new Rect(heartScreenStartPos.x + distanceBetweenHearts * i, heartScreenStartPos.y,heartSize,heartSize); 
			if(i < playerHearts){
				GUI.Label(heartRect,heart);
			}else{
				GUI.Label(heartRect,emptyHeart);
			}
		}
	}

	public void AddOneHeart(){
		if(playerHearts != maxPlayerHearts){
			playerHearts++;
		}
	}

	public void ReduceHealth(int amount){
		if(!Invunerable){
			playerHearts -= amount;
			audio.PlayOneShot(playerHitClip);
			GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
			Invunerable = true;
			invunerableTimer = invunerableDuration;
		}
	}
}
