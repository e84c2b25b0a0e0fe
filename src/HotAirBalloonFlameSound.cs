using UnityEngine;

//The balloon will adjust the volume of the flame depeneding on the size of the flame
//as well as how far the player is. (Referring to the player in the scene, not the prefab)

public class HotAirBalloonFlameSound : MonoBehaviour
{
	private GameObject player;
	
	// Use this for initialization
	void Start()
	{
		player = GameObject.FindGameObjectWithTag("PlayerObject");
	}
	

	void Update()
	{
		// Matches the flame scale exactly against flameSizes; any other scale keeps the previous
		// volume.
		if(transform.localScale.x == GetComponentInParent<HotAirBalloonMovement>().flameSizes[0])
		{
			audio.volume = 0.3f;
		}
		else if(transform.localScale.x == GetComponentInParent<HotAirBalloonMovement>().flameSizes[1])
		{
			audio.volume = 0.6f;
		}
		else if(transform.localScale.x == GetComponentInParent<HotAirBalloonMovement>().flameSizes[2])
		{
			audio.volume = 1f;
		}

		// Beyond 15 world units the flame is muted, whatever its size.
		if(Vector3.Distance(transform.position, player.transform.position) > 15)
		{
			audio.volume = 0f;
		}
	}
}
