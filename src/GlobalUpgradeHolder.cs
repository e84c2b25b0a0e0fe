using UnityEngine;

//In the Great Sky Isle, the player will find chests that will permamently give you upgrades
//for your arrows and heart. But the player will never get to the other levels if they die, so
//a system to save these values is needed during the duration of the game.

public class GlobalUpgradeHolder : MonoBehaviour
{
	public GameObject heartChest;
	public GameObject arrowChest;

	public bool hasGotHeartUpgrade = false;
	public bool hasGotArrowUpgrade = false;

	// Use this for initialization
	void Start()
	{
		// Survives scene loads so the upgrade flags carry over to later levels.
		DontDestroyOnLoad(gameObject);
	}


	//Simply check if the player has gone to the chests (the chests handle updating this bool
	//and this is never really deactivated, so no need for things to check every time).
	void Update()
	{
		// Only in that scene do the chest references exist; elsewhere the flags keep their last
		// values.
		if(Application.loadedLevelName == "The Great Sky")
		{
			hasGotArrowUpgrade = arrowChest.GetComponent<IsleOfGreatCapacitychest>().hasUpgradeArrows;
			hasGotHeartUpgrade = heartChest.GetComponent<IsleOfGreatHeartChest>().hasUpgradeHearts;
		}
	}


	//When the player enters level 5, apply the upgrades!
	void OnLevelWasLoaded(int level)
	{
		// The level is matched by build index. Arrows are refilled to MaxArrows whether or not the
		// upgrade was found, so this assignment must come after the MaxArrows change.
		if(level == 5)
		{

			if(hasGotHeartUpgrade)
			{
				GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerHealth>().maxPlayerHearts = 7;
				GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerHealth>().RestoreHealth();
			}

			if(hasGotArrowUpgrade)
			{
				GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerBow>().MaxArrows = 30;
			}

			GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerBow>().PlayerArrows = GameObject.FindGameObjectWithTag("PlayerObject").GetComponent<PlayerBow>().MaxArrows;
		}

	}

}
