/*
 * A pickup that drifts toward the player once it is closer than distanceToPlayerForAttraction. On
 * touching the player object or its hitbox, it either adds a heart or adds arrowRefillAmount
 * arrows. It then plays the matching sound through the object tagged enemyaudio and destroys
 * itself.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
	public AudioClip heartDropSound;
	public AudioClip arrowDropSound;

	public bool isHeartDrop;
	public int arrowRefillAmount;

	public float speed;
	public float distanceToPlayerForAttraction;


	private GameObject player;

	// Use this for initialization
	void Start()
	{
		player =  GameObject.FindGameObjectWithTag("PlayerObject");

		// Triples the drop's scale when the main camera's orthographic size is above 15; for
		// example, a scale of 1 becomes 3.
		if(Camera.main.orthographicSize > 15f)
		{
			transform.localScale = transform.localScale * 3f;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(Vector3.Distance(transform.position, player.transform.position) < distanceToPlayerForAttraction)
		{
			transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
		}
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "PlayerObject")
		{
			if(isHeartDrop)
			{
				PlayerHealth.instance.AddOneHeart();
				GameObject.FindGameObjectWithTag("enemyaudio").audio.PlayOneShot(heartDropSound);
			}
			else
			{
				other.GetComponent<PlayerBow>().PlayerArrows += arrowRefillAmount;
				GameObject.FindGameObjectWithTag("enemyaudio").audio.PlayOneShot(arrowDropSound);
			}

			Destroy(gameObject);
		}
		else if(other.tag == "hitbox")
		{
			if(isHeartDrop)
			{
				PlayerHealth.instance.AddOneHeart();
				GameObject.FindGameObjectWithTag("enemyaudio").audio.PlayOneShot(heartDropSound);
			}
			else
			{
				// A hitbox's parent holds the player, so PlayerBow is looked up among that
				// parent's children.
				other.transform.parent.gameObject.GetComponentInChildren<PlayerBow>().PlayerArrows += arrowRefillAmount;
				GameObject.FindGameObjectWithTag("enemyaudio").audio.PlayOneShot(arrowDropSound);
			}
			Destroy(gameObject);
		}
	}
}
