/*
 * Plays click-advanced dialog between two speakers on this object's SpriteRenderer. Each sprite
 * fades in and out, and the text moves to the speaker's position. DialogScroller enables this
 * script. After the last sprite it can hand off to the DialogScroller on itDialog, with its audio
 * and a camera fade, and can load level; then it disables itself.
 */
using UnityEngine;

public class PreFinalBossCutscene : MonoBehaviour {

	public bool startItSpeech;
	public bool startFinalBoss;

	public string level;

	public Sprite[] dialog;
	/// <summary>
	/// One entry per sprite in dialog: 0 places that sprite at girlTextPos, and any other value
	/// places it at oldManTextPos.
	/// </summary>
	public int[] personDialog;

	public Vector3 girlTextPos;
	public Vector3 oldManTextPos;

	public float fadeDuration;

	int currentDialog = 0;

	//Cutscene for It
	public GameObject itDialog;

	private states state;
	private enum states {
		fadeIn,
		dialog,
		fadeOut
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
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
						// Placement is applied only when advancing, so the first sprite stays
						// wherever the object starts.
						if (personDialog[currentDialog] == 0)
						{
							transform.position = girlTextPos;
						}
						else
						{
							transform.position = oldManTextPos;
						}
						state = states.fadeIn;
					}
					else
					{
						// Both flags may be set; the hand-off runs before the level load.
						if (startItSpeech)
						{
							Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
							itDialog.audio.Play();
							itDialog.GetComponent<DialogScroller>().enabled = true;
						}
						if (startFinalBoss)
						{
							Application.LoadLevel(level);
						}
						this.enabled = false;
					}
				}
			break;
		}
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
