using UnityEngine;

//This is the weapon used by the enemy and damages the player
//It will destroy itself if it is far enough offscreen

public class DarkBall : MonoBehaviour
{

	public int damage;

	public AudioClip startSound;


	// Use this for initialization
	void Start()
	{
		// The start sound only plays when the ball spawns on screen, so enemies off screen stay
		// silent.
		if(isInScreenBounds())
		{
			audio.PlayOneShot(startSound);
		}
	}


	//Check if it's in bounds so it knows when to destroy itself
	void Update()
	{
		if(!isInScreenBounds())
		{
			Destroy(gameObject);
		}
	}


	//Start the "Drifiting" movement
	public void SetDirection(Vector3 velocity)
	{
		rigidbody2D.velocity = velocity;
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		// An invulnerable player does not destroy the ball, so it passes through and can still hit
		// later.
		if(other.tag == "PlayerObject")
		{
			if(!other.GetComponent<PlayerHealth>().Invunerable)
			{
				other.SendMessage("ReduceHealth", damage);
				Destroy(gameObject);
			}
		}
		else if(other.tag == "hitbox")
		{
			if(!other.transform.parent.GetComponentInChildren<PlayerHealth>().Invunerable)
			{
				other.transform.parent.gameObject.BroadcastMessage("ReduceHealth", damage);
				Destroy(gameObject);
			}
		}
	}


	bool isInScreenBounds()
	{
		Vector3 viewportpoint = Camera.main.WorldToViewportPoint(transform.position);

		// A 5% margin past every viewport edge: -0.05 to 1.05.
		if(viewportpoint.x < -0.05f || viewportpoint.x > 1.05f || viewportpoint.y < -0.05f || viewportpoint.y > 1.05f)
		{
			return false;
		}

		return true;
	}
}
