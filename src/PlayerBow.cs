/*
 * Drives the player's bow. A mouse press spawns an arrow under arrowHolder and swaps in the
 * armless animator so the separate arm object shows. Holding raises chargeLerp and keeps arm and
 * arrow aimed at the cursor. Release launches the arrow, spends one arrow and restores the normal
 * animator, while OnGUI draws the arrow count.
 */
using UnityEngine;

public class PlayerBow : MonoBehaviour {

	public GameObject secondaryAudioPlayer;
	public AudioClip arrowRelease;
	public AudioClip arrowPowerRelease;

	public GameObject arrowHolder;
	public GameObject playerArm;
	/// <summary>
	/// Offset captured before Start unparents the arm; Update keeps the arm at this point of the
	/// player's transform, flips by scale included.
	/// </summary>
	private Vector3 armLocalPos;

	public RuntimeAnimatorController normalPlayer, armlessPlayer;

	public int MaxArrows;
	public int PlayerArrows;
	public Texture2D arrowGUI;
	public Vector2 guiScreenDrawPos;
	public float guiSize;
	public Vector2 textScreenDrawPos;
	public Font guiFont;
	public int fontSize;

	public GameObject arrowPrefab;
	public Vector3 arrowLocalPos;

	public float minArrowForce;
	public float maxArrowForce;
		
	public float powerShotArrowForce;

	public float chargeDuration;
		
	public float minPowerShotLerp;
	public float maxPowerShotLerp;
	/// <summary>
	/// Reset to 0 on each press and may grow past 1 while held, so its uses clamp it to 0..1,
	/// except the power-shot window check.
	/// </summary>
	private float chargeLerp;

	public float chargeMinTransparency, chargeMaxTransparency;
	public Vector3 chargeMinScale, chargeMaxScale;
		
	private GameObject currentArrow;
	private GameObject arrowCharge;
	private Animator anim;

	public bool HasMaxArrows(){
		if(PlayerArrows == MaxArrows){
			return true;
		}
		return false;
	}

	// Use this for initialization
	void Start () {
		//----Handle child stuff----
		anim = GetComponent<Animator>();
		armLocalPos = playerArm.transform.localPosition;
		playerArm.transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
			//handle the player child object
			playerArm.transform.position = transform.TransformPoint(armLocalPos);
			if(PlayerArrows > MaxArrows){
				PlayerArrows = MaxArrows;
			}
			if(PlayerArrows > 0){
				if(Input.GetMouseButtonDown(0)){
					startShoot();
					enableShootingAnimation();
				}else if(Input.GetMouseButton(0) && currentArrow != null){
					handleArrow();
					// Example: chargeDuration 2 adds 0.5 per second, so a 1.5 s hold reaches 0.75.
					chargeLerp += (1f / chargeDuration) * Time.deltaTime;
				}else if(Input.GetMouseButtonUp(0) && currentArrow != null){
					shoot();
					disableShootingAnimation();
				}
			}
		
	}

	void OnGUI(){
		// Both rects are measured from the right screen edge: a screen width of 1280 and an x of
		// 100 put the icon at 1180.
		Rect arrowGUIRect = new Rect(Screen.width - guiScreenDrawPos.x, guiScreenDrawPos.y, guiSize, guiSize);
		Rect textGUIRect = new Rect(Screen.width - textScreenDrawPos.x, textScreenDrawPos.y, 100, 100);
		GUI.Label(arrowGUIRect,arrowGUI);
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.fontSize = fontSize;
		guiStyle.font = guiFont;
		GUI.Label(textGUIRect,PlayerArrows.ToString() + "/" + MaxArrows.ToString(),guiStyle);
	}

	private void startShoot(){
		chargeLerp = 0;
		currentArrow = Instantiate(arrowPrefab,transform.position,Quaternion.identity) as GameObject;
		currentArrow.transform.parent = arrowHolder.transform;
		// Child 0 of the spawned arrow is the charge sprite that handleArrow scales and fades.
		arrowCharge = currentArrow.transform.GetChild(0).gameObject;
		setRotation(ref playerArm);
		setRotation(ref currentArrow);
	}
	private void enableShootingAnimation(){
		anim.runtimeAnimatorController = armlessPlayer;
		playerArm.SetActive(true);
	}

	private void disableShootingAnimation(){
		anim.runtimeAnimatorController = normalPlayer;
		playerArm.SetActive(false);
	}

	private void handleArrow(){
		currentArrow.transform.position = playerArm.transform.TransformPoint(arrowLocalPos);
		arrowCharge.transform.localScale = Vector3.Lerp(chargeMinScale,chargeMaxScale,Mathf.Clamp(chargeLerp, 0,1));
		arrowCharge.GetComponent<SpriteRenderer>().color = new Color(1,1,1,Mathfx.Hermite(chargeMinTransparency,chargeMaxTransparency,Mathf.Clamp(chargeLerp, 0,1)));
		setRotation(ref playerArm);
		setRotation(ref currentArrow);
		// Past maxPowerShotLerp a release no longer counts as a power shot, and the charge sprite
		// is hidden.
		if(chargeLerp > maxPowerShotLerp){
			arrowCharge.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	private void setRotation(ref GameObject thisObject){
		Vector3 direction = mousePlayerDirection();
		// Subtracting 90 turns the object's local up axis toward the cursor; aiming straight right
		// gives Atan2 0, so a rotation of -90.
		float Angle = Mathf.Atan2(direction.y,direction.x)*Mathf.Rad2Deg;
		thisObject.transform.rotation = Quaternion.Euler(0,0,Angle - 90);
	}

	private void shoot(){
		PlayerArrows--;
		currentArrow.GetComponent<SpriteRenderer>().sortingLayerName = "Arrows";
		currentArrow.GetComponent<SpriteRenderer>().sortingOrder = 0;
		currentArrow.GetComponent<Arrow>().enabled = true;
		currentArrow.rigidbody2D.isKinematic = false;
		// The direction is normalized, so the arrow starts one unit from the player toward the
		// cursor.
		currentArrow.transform.position = transform.position + mousePlayerDirection() * 1;
		currentArrow.GetComponent<CircleCollider2D>().enabled = true;
		Vector2 movement = new Vector2(mousePlayerDirection().x,mousePlayerDirection().y);
		if(isPowerShot()){
			secondaryAudioPlayer.audio.PlayOneShot(arrowPowerRelease);
			currentArrow.GetComponent<TrailRenderer>().enabled = true;
			currentArrow.GetComponent<Arrow>().IsPowerShot = true;
			currentArrow.rigidbody2D.AddForce(movement * powerShotArrowForce);
			arrowCharge.GetComponent<SpriteRenderer>().sortingLayerName = "Arrows";
			arrowCharge.GetComponent<SpriteRenderer>().sortingOrder = 1;
		}else{
			// Normal shots take their force from Mathfx.Hermite between minArrowForce and
			// maxArrowForce at the clamped charge.
			secondaryAudioPlayer.audio.PlayOneShot(arrowRelease);
			arrowCharge.GetComponent<SpriteRenderer>().enabled = false;
			//Normal shot
			currentArrow.rigidbody2D.AddForce(movement * Mathfx.Hermite(minArrowForce,maxArrowForce,Mathf.Clamp(chargeLerp, 0,1)));
		}
		// Clearing the reference stops the hold and release branches in Update until the next
		// press spawns an arrow.
		currentArrow = null;
	}

	private bool isPowerShot(){
		// Example: with a window of 0.9 to 1.1, releasing at 1.0 is a power shot, while 1.3
		// becomes a normal shot at full clamped force.
		if(chargeLerp >= minPowerShotLerp && chargeLerp <= maxPowerShotLerp){
			return true;
		}
		return false;
	}

	private Vector3 mousePlayerDirection(){
		return Vector3.Normalize(Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position);
	}
}
