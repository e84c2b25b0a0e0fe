/*
 * Blocks the balloon at the end of an area until both passengers are aboard and both chest
 * upgrades are taken. A balloon collision freezes the player and balloon and sets showBox. Update
 * then shows the matching message sprite until a click, which calls close to hand control back.
 * Once everything is collected, it turns off its collider and itself.
 */
using UnityEngine;

public class GreatSkyEndCheck : MonoBehaviour {

	public Sprite[] boxes;
	//0: needs to pick both people. 1: needs to finish room

	public GameObject spriteDrawer;

	bool showBox;

	public GameObject balloonOldMan;
	public GameObject balloonGirl;

	public GameObject heartUpgrade;
	public GameObject arrowUpgrade;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (showBox)
		{
			if (!hasAllPeople())
			{
				spriteDrawer.GetComponent<SpriteRenderer>().sprite = boxes[0];
				spriteDrawer.GetComponent<SpriteRenderer>().enabled = true;

				if (Input.GetMouseButtonDown(0))
				{
					close ();
					// Subtracting a down vector moves the balloon up one unit, away from this
					// blocking collider.
					GameObject.FindGameObjectWithTag("Balloon").transform.position -= Vector3.down*1f;
				}
			}
			else if (!hasAllUpgrades())
			{
				spriteDrawer.GetComponent<SpriteRenderer>().sprite = boxes[1];
				spriteDrawer.GetComponent<SpriteRenderer>().enabled = true;

				if (Input.GetMouseButtonDown(0))
				{
					close ();
					// Only the upgrades are missing here, so the collider is switched off and no
					// longer blocks the balloon.
					GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}
		if (hasAllPeople() && hasAllUpgrades())
		{
			GetComponent<BoxCollider2D>().enabled = false;
			this.enabled = false;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "Balloon")
		{
			if (!hasAllPeople() || !hasAllUpgrades())
			{
				GameObject player = GameObject.FindGameObjectWithTag("PlayerObject");
				player.GetComponent<PlayerHealth>().enabled = false;
				player.GetComponent<PlayerBow>().enabled = false;
				other.gameObject.GetComponent<HotAirBalloonMovement>().DisableMovement();
				showBox = true;
			}
		}
	}

	bool hasAllPeople()
	{
		// A passenger counts as aboard when its balloon sprite renderer is enabled, which
		// MIPeopleEncounter does when its dialog ends.
		if (!balloonOldMan.GetComponent<SpriteRenderer>().enabled || !balloonGirl.GetComponent<SpriteRenderer>().enabled)
		{
			return false;
		}
		return true;
	}

	bool hasAllUpgrades()
	{
		// Reads the flags that the two chest scripts set when their upgrade is granted.
		if (!heartUpgrade.GetComponent<IsleOfGreatHeartChest>().hasUpgradeHearts || !arrowUpgrade.GetComponent<IsleOfGreatCapacitychest>().hasUpgradeArrows)
		{
			return false;
		}
		return true;
	}

	void close()
	{
		spriteDrawer.GetComponent<SpriteRenderer>().enabled = false;
		GameObject player = GameObject.FindGameObjectWithTag("PlayerObject");
		player.GetComponent<PlayerHealth>().enabled = true;
		player.GetComponent<PlayerBow>().enabled = true;
		GameObject.FindGameObjectWithTag("Balloon").GetComponent<HotAirBalloonMovement>().enabled = true;
		showBox = false;
	}
}
