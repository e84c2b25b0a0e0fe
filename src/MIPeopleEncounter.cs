/*
 * Plays a meeting with a person when the player walks into this trigger. Entry freezes the player,
 * fades the screen out and silences the island music. After cutsceneWait, prepareCutscene shows
 * the player field's object and the person and fades back in. Click-advanced dialog sprites then
 * fade in and out while this object's audio ramps up. After the last sprite it fades out, starts
 * the return to the island start and shows the person's balloon sprite, which GreatSkyEndCheck
 * counts as aboard.
 */
using UnityEngine;

public class MIPeopleEncounter : MonoBehaviour {

	public bool flipPlayer;

	public GameObject personBalloonSprite;

	public Vector3 cameraPos;

	public GameObject person;
	public GameObject player;
	public Vector3 playerPos;

	//dialog specific
	public Sprite[] dialog;
	
	public float fadeDuration;
	
	int currentDialog = 0;

	private states state;
	private enum states {
		fadeIn,
		dialog,
		fadeOut
	}

	//Cutscene stuff
	public float cutsceneWait;
	float cutsceneTimer;
	/// <summary>
	/// Set on entry and never cleared, so the trigger starts the cutscene only once.
	/// </summary>
	bool isInCutscene;

	bool hasPreparedCutscene;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isInCutscene)
		{
			cutsceneTimer -= Time.deltaTime;
			if (cutsceneTimer <= 0f)
			{
				// The timer keeps running below zero, so this branch is reached on every frame
				// after the wait; the flag makes the preparation run once.
				if (!hasPreparedCutscene)
				{
					prepareCutscene();
				}
				else
				{
					// Volume climbs 0.5 per second until it reaches at least 0.5, so from 0 this
					// takes about one second.
					if (audio.volume < 0.5f)
					{
						audio.volume += 0.5f * Time.deltaTime;
					}

					switch (state)
					{
						case states.fadeIn:
							fadeIn ();
							Color col = GetComponent<SpriteRenderer>().color;
							if (col.a >= 1f)
							{
								state = states.dialog;
							}
						break;
						case states.dialog:
							// Each sprite waits for a left click before it fades out.
							if (Input.GetMouseButtonDown(0))
							{
								state = states.fadeOut;
							}
						break;
						case states.fadeOut:
							fadeOut ();
							if (GetComponent<SpriteRenderer>().color.a <= 0f)
							{
								if (currentDialog < dialog.Length - 1)
								{
									currentDialog++;
									GetComponent<SpriteRenderer>().sprite = dialog[currentDialog];
									state = states.fadeIn;
								}
								else
								{
									audio.enabled = false;
									Destroy(person, 3f);
									Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
									GetComponent<ReturnToIslandStart>().StartReturn();

									audio.enabled = false;
									personBalloonSprite.GetComponent<SpriteRenderer>().enabled = true;
									this.enabled = false;
								}
							}
						break;
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "PlayerObject" && !isInCutscene)
		{
			other.gameObject.GetComponent<PlayerMovement>().enabled = false;
			other.GetComponent<Animator>().SetTrigger("ForceIdle");
			other.gameObject.GetComponent<PlayerBow>().enabled = false;
			other.gameObject.GetComponent<PlayerHealth>().enabled = false;
			startCutscene ();
		}
	}

	void startCutscene()
	{
		Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
		isInCutscene = true;
		GameObject.Find ("Island Music Player").audio.enabled = false;
		cutsceneTimer = cutsceneWait;
	}

	void prepareCutscene()
	{
		audio.Play();
		if (flipPlayer)
		{
			// With flipPlayer set, the current x scale is mirrored; otherwise the scale is set to
			// (-0.5, 0.5, 1).
			player.transform.localScale = new Vector3(player.transform.localScale.x * -1, player.transform.localScale.y,player.transform.localScale.z);
		}
		else
		{
			player.transform.localScale = new Vector3(-0.5f,0.5f,1f);
		}

		// The object tagged PlayerObject is hidden, and the player field's object is shown at
		// playerPos.
		GameObject.FindGameObjectWithTag("PlayerObject").SetActive(false);
		GetComponent<SpriteRenderer>().enabled = true;
		player.SetActive(true);
		player.transform.position = playerPos;
		person.SetActive(true);
		Camera.main.GetComponentInChildren<FadeObject>().StartFadeIn();
		audio.Play();
		hasPreparedCutscene = true;
	}
	
	void fadeIn()
	{
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a + 1f / fadeDuration * Time.deltaTime);
	}
	void fadeOut()
	{
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a - 1f / fadeDuration * Time.deltaTime);
	}
}
