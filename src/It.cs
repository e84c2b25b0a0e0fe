/*
 * Runs a boss that cycles between hiding and exposure. While hiding it fades to transparent,
 * respawns its bats once, and waits until every bat's renderer is off. Then it enables its
 * collider and fades back in for exposureDuration seconds. At zero health, DamageEnemy starts a
 * camera fade, and level loads after cutsceneWait.
 */
using UnityEngine;

public class It : MonoBehaviour {

	public enum states
	{
		fadeOut,
		exposure,
	}

	GameObject eyes;

	public int health;

	public float exposureDuration;
	float exposuretimer;

	public GameObject batPrefab;

	public AudioClip[] grunts;
	public AudioClip deathScream;

	public GameObject[] bats;

	states state = states.fadeOut;

	/// <summary>
	/// Keeps spawn from running every frame while the boss is fully transparent. It is reset when
	/// exposure ends, so the next hiding cycle spawns again.
	/// </summary>
	bool hasSpawnedEnemies;

	public string level;

	public float cutsceneWait;

	float cutsceneTimer;

	bool runCutscene;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		switch (state)
		{
			case states.fadeOut:
				Color col = GetComponent<SpriteRenderer>().color;
				if (col.a > 0f)
				{
					fadeOut ();
				}
				else if (!hasSpawnedEnemies)
				{
					spawn ();
					hasSpawnedEnemies = true;
				}
				if (areEnemiesDead() && hasSpawnedEnemies)
				{
					state = states.exposure;
					exposuretimer = exposureDuration;
					GetComponent<PolygonCollider2D>().enabled = true;
				}
			break;
			case states.exposure:
				if (GetComponent<SpriteRenderer>().color.a < 1f)
				{
					fadeIn ();
				}
				exposuretimer -= Time.deltaTime;
				// With health at zero the boss stays exposed while the level-load countdown runs.
				if (exposuretimer < 0f && health > 0)
				{
					hasSpawnedEnemies = false;
					state = states.fadeOut;
					GetComponent<PolygonCollider2D>().enabled = false;
				}
			break;
		}

		if (runCutscene)
		{
			cutsceneTimer -= Time.deltaTime;
			if (cutsceneTimer <= 0f)
			{
				Application.LoadLevel(level);
			}
		}
	}

	void spawn()
	{
		foreach (GameObject bat in bats)
		{
			bat.GetComponent<BatBehavior>().respawn();
		}
	}

	bool areEnemiesDead()
	{
		foreach (GameObject bat in bats)
		{
			if (bat.GetComponent<SpriteRenderer>().enabled)
			{
				return false;
			}
		}
		return true;
	}

	void fadeOut()
	{
		// Alpha falls 0.5 per second, so a full fade from 1 to 0 takes 2 seconds.
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a - 0.5f * Time.deltaTime);
	}
	void fadeIn()
	{
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a + 0.5f * Time.deltaTime);
	}

	void DamageEnemy(int amount)
	{
		health -= amount;
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Length-1; grunts must not be empty.
		audio.PlayOneShot(grunts[Mathf.RoundToInt(Random.Range(0,grunts.Length))]);
		if (health <= 0 && !runCutscene)
		{
			audio.PlayOneShot(deathScream);
			Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
			cutsceneTimer = cutsceneWait;
			runCutscene = true;
		}
	}
}
