/*
 * Points a flying projectile along its velocity and turns off its collider once it leaves the
 * camera view. On its first contact with an Enemy-tagged collider it plays a hit sound, parents
 * itself to the target, sends DamageEnemy with either the normal or the power amount, freezes its
 * physics and disables itself.
 */
using UnityEngine;

public class Arrow : MonoBehaviour 
{
	GameObject secondaryAudioPlayer;
	public AudioClip hitSound;
	public bool IsPowerShot;
	public int normalDamage;
	public int PowerDamage;

	bool hasHitEnemy;
	// Use this for initialization
	void Start () 
	{
		secondaryAudioPlayer = GameObject.FindGameObjectWithTag("audio");
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector2 vel = rigidbody2D.velocity;
        float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
        // Atan2 gives the heading from the +x axis, so straight-up velocity (0,5) gives 90 and a
        // rotation of 90-90 = 0.
        transform.rotation = Quaternion.Euler(0, 0, angle-90);
		if(!isInScreenBounds())
		{
			GetComponent<CircleCollider2D>().enabled = false;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(!hasHitEnemy)
		{
			if( other.tag == "Enemy")
			{
				secondaryAudioPlayer.audio.PlayOneShot(hitSound);
				GetComponent<TrailRenderer>().enabled = false;
				transform.parent = other.transform;
				if(!IsPowerShot)
				{
					other.SendMessage("DamageEnemy", normalDamage);
				}
				else
				{
					other.SendMessage("DamageEnemy", PowerDamage);
				}
				// The flag blocks a second hit, because collision callbacks still reach a script
				// after it has been disabled.
				hasHitEnemy = true;
				disablePhysics();
				this.enabled = false;
			}
		}
	}

	void disablePhysics()
	{
		rigidbody2D.isKinematic = true;
		rigidbody2D.fixedAngle = true;
		GetComponent<CircleCollider2D>().enabled = false;
	}

	bool isInScreenBounds()
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
		// Viewport coordinates run 0..1 across the screen, so the arrow counts as off-screen only
		// beyond a 10% margin.
		if (screenPos.x < -.1f || screenPos.x > 1.1f || screenPos.y < -.1f || screenPos.y > 1.1f)
		{
			return false;
		}
		return true;
	}
}
