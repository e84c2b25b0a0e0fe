/*
 * Plays a timed slideshow on this object's SpriteRenderer. Each sprite fades in, stays for its
 * entry in dialogDuration, then fades out before the next sprite from dialog is swapped in. After
 * the last sprite it can load level and can enable PreFinalBossCutscene on dialogObject, then
 * disables itself.
 */
using UnityEngine;

public class DialogScroller : MonoBehaviour {

	public bool switchToLevelOnDialogEnd;

	public string level;

	//Only for intro cutscene
	public bool activateDialogAtEnd;
	public GameObject dialogObject;

	public Sprite[] dialog;

	/// <summary>
	/// Seconds each sprite stays fully visible, indexed like dialog, so it needs at least as many
	/// entries as dialog.
	/// </summary>
	public float[] dialogDuration;

	public float fadeDuration;

	int currentDialog = 0;

	private float dialogTimer;

	/// <summary>
	/// Starts at fadeIn, the enum's first value, so the sprite already on the renderer is shown
	/// first.
	/// </summary>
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
					dialogTimer = dialogDuration[currentDialog];
				}
			break;
			case states.dialog:
				dialogTimer -= Time.deltaTime;
				if (dialogTimer <= 0f)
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
					}
					else
					{
						if (switchToLevelOnDialogEnd)
						{
							Application.LoadLevel(level);
						}
						if (activateDialogAtEnd)
						{
							dialogObject.GetComponent<PreFinalBossCutscene>().enabled = true;
						}
						this.enabled = false;
					}
					GetComponent<SpriteRenderer>().sprite = dialog[currentDialog];
					state = states.fadeIn;
				}
			break;
		}
	}

	void fadeIn()
	{
		// Alpha rises by 1/fadeDuration per second; with fadeDuration 2 and alpha 0, a full
		// fade-in takes 2 seconds.
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a + 1f / fadeDuration * Time.deltaTime);
	}
	void fadeOut()
	{
		GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,GetComponent<SpriteRenderer>().color.g,GetComponent<SpriteRenderer>().color.b,GetComponent<SpriteRenderer>().color.a - 1f / fadeDuration * Time.deltaTime);
	}
}
