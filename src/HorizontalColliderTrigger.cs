using UnityEngine;

public class HorizontalColliderTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "PlayerObject")
		{
			// The player object must handle SetHorizontalVelocityToZero; SendMessage raises an
			// error when no receiver exists.
			other.gameObject.SendMessage("SetHorizontalVelocityToZero");
		}
	}
}
