/*
 * Runs a flying enemy as a state machine driven from Update. It patrols back and forth around
 * startPos and counts down a random delay. It then signals an attack with animation triggers,
 * fires a set number of dark balls at the player, pauses, and patrols again. DamageEnemy is the
 * entry point from outside: it knocks the bat back, and if health runs out it hides the bat and
 * may spawn a drop. A dead bat stays hidden until the player's PlayerRespawn reports
 * RespawnEnemies; respawn then restores it.
 */
using UnityEngine;

public class BatBehavior : MonoBehaviour
{  
	public bool forceNoDrop;

	/// <summary>
	/// hit means a knockback is in progress; postAttackPause waits out postAttackTimer before
	/// patrolling resumes.
	/// </summary>
	private enum states {mainDirection, otherDirection, attacking, hit, postAttackPause, dead}
	private states state = states.mainDirection;

	public int health;

	public float speed;
	public bool horizontalMovement;
	public float distance;
	private Vector3 startPos;

	private Vector3 knockbackPos;
	public float knockbackDistance;
	public float knockbackSpeed;

	public GameObject darkBallPrefab;
	/// <summary>
	/// Read as [min, max] for the random delay before each attack, so it needs at least two
	/// entries.
	/// </summary>
	public float[] timeBetweenAttacks;
	public float animationActivateTime;
	private bool hasSetAnticipate = false;
	private float attackTimer;
	public int attackAmount;
	private int shotsThisAttack;
	public float timeBetweenDarkBalls;
	private float darkBallTimer;
	public float darkBallSpeed;

	public float postAttackPauseDuration;
	private float postAttackTimer;

	public AudioClip hurtSound;
	private GameObject enemyAudioPlayer;


	/// <summary>
	/// Records that a knockback interrupted an attack, so the hit state can go back to attacking
	/// instead of patrolling.
	/// </summary>
	private bool wasAttacking = false;

	
	private Animator anim;

	private GameObject player;

	void Start()
	{
		startPos = transform.position;
		anim = GetComponent<Animator>();
		player = GameObject.FindWithTag("PlayerObject");
		attackTimer = Random.Range(timeBetweenAttacks[0],timeBetweenAttacks[1]);
		enemyAudioPlayer = GameObject.FindGameObjectWithTag("enemyaudio");
	}
	

	void Update()
	{
		// Sets dead every frame while health is at or below zero, which also overrides the hit
		// state that DamageEnemy sets on a lethal blow.
		if(health <= 0)
		{
			state = states.dead;
		}

		// The countdown runs in every state but is only checked while patrolling, and it is rolled
		// again when the post-attack pause ends.
		attackTimer -= Time.deltaTime;

		if(state == states.mainDirection || state == states.otherDirection)
		{
			if(attackTimer < 0)
			{
				setAttack();
				anim.SetTrigger("Attack");
			}
			else if(attackTimer < animationActivateTime && !hasSetAnticipate)
			{
				// Fires once per cycle, when fewer than animationActivateTime seconds remain;
				// hasSetAnticipate is cleared only after the post-attack pause.
				anim.SetTrigger("Anticipate");
				hasSetAnticipate = true;
			}
		}


		switch(state)
		{
			case states.mainDirection:
				transform.position = Vector3.MoveTowards(transform.position, startPos + (distance * idleDirection()), speed * Time.deltaTime);

				// The exact comparison works because MoveTowards returns the target itself once it
				// is within one step.
				if(transform.position == startPos + (distance * idleDirection()))
				{
					state = states.otherDirection;
				}

				break;
			case states.otherDirection:
				transform.position = Vector3.MoveTowards(transform.position, startPos - (distance * idleDirection()), speed * Time.deltaTime);

				if(transform.position == startPos - (distance * idleDirection()))
				{				
					state = states.mainDirection;
				}

				break;

			case states.hit:

				transform.position = Vector3.MoveTowards(transform.position, knockbackPos, knockbackSpeed * Time.deltaTime);

				if(transform.position == knockbackPos)
				{
					// Recentres the patrol on where the knockback ended, so later patrol legs and
					// respawn are measured from there.
					startPos = transform.position;

					anim.enabled = true;

					if(!wasAttacking)
					{
						state = states.mainDirection;
					}
					else
					{
						state = states.attacking;
					}
				}
				break;

			case states.attacking:
				darkBallTimer -= Time.deltaTime;
				
				if(darkBallTimer < 0)
				{
					shoot();
				}
				break;

			case states.postAttackPause:
				postAttackTimer -= Time.deltaTime;

				if(postAttackTimer < 0)
				{
					state = states.mainDirection;
					attackTimer = Random.Range(timeBetweenAttacks[0],timeBetweenAttacks[1]);

					anim.SetTrigger("Idle");

					hasSetAnticipate = false;
				}

				break;
			case states.dead:
				if(player.GetComponent<PlayerRespawn>().RespawnEnemies)
				{
					respawn();
				}
				break;
		}

	}


	Vector3 idleDirection()
	{
		if(horizontalMovement)
		{
			return new Vector3(1, 0, 0);
		}

		return new Vector3(0, 1, 0);
	}


	public void DamageEnemy(int amount)
	{
		enemyAudioPlayer.audio.PlayOneShot(hurtSound);
		health -= amount;
		if(health <= 0)
		{

			// kill sets dead, but setHitKnockback below still runs and switches to hit; the health
			// check at the top of the next Update restores dead.
			kill();
			
			if(!forceNoDrop)
			{
				GetComponent<DropSpawner>().Spawn();
			}

		}
		
		setHitKnockback();
	}


	void setHitKnockback()
	{
		// Pushes the bat away from its first child. For example, a child at (0,-1) relative to the
		// bat gives direction (0,1), so a knockbackDistance of 2 moves the bat 2 units up.
		Vector3 direction = Vector3.Normalize(transform.position - transform.GetChild(0).position);
		knockbackPos = transform.position + (direction * knockbackDistance);

		// The Animator stays off during the knockback; the hit state turns it back on when the bat
		// arrives.
		anim.enabled = false;

		state = states.hit;
	}


	void setAttack()
	{
		// The first shot comes one timeBetweenDarkBalls after the attack starts, not at once.
		darkBallTimer = timeBetweenDarkBalls;
		shotsThisAttack = attackAmount;
		wasAttacking = true;
		
		state = states.attacking;
	}


	void shoot()
	{
		GameObject darkBall = Instantiate(darkBallPrefab, transform.position, Quaternion.identity) as GameObject;
		// Aims at the player's position at the moment of firing; the normalized direction times
		// darkBallSpeed is passed to DarkBall.SetDirection as its velocity.
		darkBall.GetComponent<DarkBall>().SetDirection(Vector3.Normalize(player.transform.position - transform.position) * darkBallSpeed);
		darkBallTimer = timeBetweenDarkBalls;

		shotsThisAttack--;

		// With attackAmount 3, shots go out at 1, 2 and 3 times timeBetweenDarkBalls, then the
		// pause begins; with attackAmount 0 or less, one shot still fires.
		if(shotsThisAttack <= 0)
		{
			state = states.postAttackPause;
			postAttackTimer = postAttackPauseDuration;

			wasAttacking = false;
		}
	}




	void kill()
	{
		foreach(Transform child in transform)
		{
			Destroy(child.gameObject);
		}

		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<PolygonCollider2D>().enabled = false;

		state = states.dead;
	}

	public void respawn()
	{
		GetComponent<SpriteRenderer>().enabled = true;

		anim.enabled = true;

		GetComponent<PolygonCollider2D>().enabled = true;

		transform.position = startPos;
		attackTimer = Random.Range(timeBetweenAttacks[0],timeBetweenAttacks[1]);
		// Health resets to 2 whatever value was set in the inspector.
		health = 2;
		wasAttacking = false;
		state = states.mainDirection;
	}
}
