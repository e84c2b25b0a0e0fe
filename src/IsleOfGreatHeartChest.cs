/*
 * Opens a chest when the grounded player presses jump inside its trigger. The heart item appears
 * and glides to heartPos, then the heart upgrade is granted once. After that the screen fades and
 * the return to the island start begins.
 */
using UnityEngine;

public class IsleOfGreatHeartChest : MonoBehaviour {

	public Sprite openedChestSprite;
	public AudioClip chestOpen;
	public AudioClip upgradeGet;

	/// <summary>
	/// Set when the upgrade is granted; GreatSkyEndCheck reads it to decide whether the balloon may
	/// leave.
	/// </summary>
	public bool hasUpgradeHearts;

	public GameObject heart;
	public Vector3 heartPos;
	public float speed;

	bool runCutscene;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (runCutscene)
		{
			if (heart.transform.localPosition != heartPos)
			{
				// MoveTowards lands exactly on heartPos once it is within one step, so the
				// comparison above stops matching and the grant runs.
				heart.transform.localPosition = Vector3.MoveTowards(heart.transform.localPosition,heartPos,speed * Time.deltaTime);
			}
			else
			{
				if (!hasUpgradeHearts)
				{
					audio.PlayOneShot(upgradeGet);
					GameObject player = GameObject.FindGameObjectWithTag("PlayerObject");
					player.GetComponent<PlayerHealth>().maxPlayerHearts = 7;
					player.GetComponent<PlayerHealth>().RestoreHealth();
					Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
					GetComponent<ReturnToIslandStart>().StartReturn();

					hasUpgradeHearts = true;
					this.enabled = false;
				}
			}
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		// Needs a jump key press on a frame when the player is inside the trigger and grounded;
		// runCutscene stops the chest from opening again.
		if (!runCutscene && other.tag == "PlayerObject" && Input.GetKeyDown(PlayerControls.instance.GetJump()) && other.GetComponent<PlayerMovement>().IsGrounded())
		{
			other.GetComponent<PlayerMovement>().enabled = false;
			other.GetComponent<Animator>().SetTrigger("ForceIdle");
			startCutscene();
		}
	}

	void startCutscene()
	{
		heart.SetActive(true);
		GetComponent<SpriteRenderer>().sprite = openedChestSprite;
		audio.PlayOneShot(chestOpen);
		runCutscene = true;
	}
}
