using UnityEngine;

public class ArrowRefiller : MonoBehaviour 
{
	public AudioClip arrowRefill;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerStay2D(Collider2D other)
	{
		// Refills to MaxArrows while the player stands inside the trigger; the sound plays only
		// when arrows were actually missing.
		if (other.tag == "PlayerObject" && !other.GetComponent<PlayerBow> ().HasMaxArrows())
		{
			other.GetComponent<PlayerBow>().PlayerArrows = other.GetComponent<PlayerBow>().MaxArrows;
			audio.PlayOneShot(arrowRefill);
		}
	}
}
