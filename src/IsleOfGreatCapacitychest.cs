/*
 * Opens a chest when the grounded player presses jump inside its trigger. The arrow item appears
 * and glides to heartPos, then the arrow upgrade is granted once. After that the screen fades and
 * the return to the island start begins.
 */
using UnityEngine;

public class IsleOfGreatCapacitychest : MonoBehaviour {

	public Sprite openedChestSprite;
	public AudioClip chestOpen;
	public AudioClip upgradeGet;

	/// <summary>
	/// Set when the upgrade is granted; GreatSkyEndCheck reads it to decide whether the balloon may
	/// leave.
	/// </summary>
	public bool hasUpgradeArrows;

	public GameObject arrow;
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
			if (arrow.transform.localPosition != heartPos)
			{
				// MoveTowards lands exactly on heartPos once it is within one step, so the
				// comparison above stops matching and the grant runs.
				arrow.transform.localPosition = Vector3.MoveTowards(arrow.transform.localPosition,heartPos,speed * Time.deltaTime);
			}
			else
			{
				if (!hasUpgradeArrows)
				{
					audio.PlayOneShot(upgradeGet);
					GameObject player = GameObject.FindGameObjectWithTag("PlayerObject");
					// Raises capacity to 30 and fills the quiver to the same count.
					player.GetComponent<PlayerBow>().MaxArrows = 30;
					player.GetComponent<PlayerBow>().PlayerArrows = 30;
					Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
					GetComponent<ReturnToIslandStart>().StartReturn();

					hasUpgradeArrows = true;
					this.enabled = false;
				}
			}
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (!runCutscene && other.tag == "PlayerObject" && Input.GetKeyDown(PlayerControls.instance.GetJump()) && other.GetComponent<PlayerMovement>().IsGrounded())
		{
			other.GetComponent<PlayerMovement>().enabled = false;
			other.GetComponent<Animator>().SetTrigger("ForceIdle");
			startCutscene();
		}
	}
	
	void startCutscene()
	{
		arrow.SetActive(true);
		GetComponent<SpriteRenderer>().sprite = openedChestSprite;
		audio.PlayOneShot(chestOpen);
		runCutscene = true;
	}
}
