/*
 * Runs the title screen. Sky blocks under this object scroll down and are recycled as a looping
 * background. A textured button starts a camera fade and a countdown of levelLoadWait seconds
 * before level loads.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	public string level;

	public float levelLoadWait;
	float timer;
	bool loadLevel;
	
	//Level generation stuff
	public GameObject skyBlockPrefab;
	public float topY;
	public float bottomY;
	public float speed;

	//GUImstuff
	public Texture2D startGameButton;
	public float buttonSize;
	public Vector2 buttonViewportPos;

	// Use this for initialization
	void Start () {
		timer = levelLoadWait;
	}
	
	// Update is called once per frame
	void Update () {
		foreach (Transform child in this.transform)
		{
			child.position += Vector3.down * speed * Time.deltaTime;

			if (child.transform.position.y < bottomY)
			{
				Destroy(child.gameObject);
				GameObject newBlockObject = Instantiate(skyBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				newBlockObject.transform.position = new Vector3(0.6f,topY,0);
				newBlockObject.transform.parent = this.transform;
			}
		}
		if (loadLevel)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				Application.LoadLevel(level);
			}
		}
	}

	void OnGUI()
	{
		// Viewport coordinates run from 0 to 1, so a buttonViewportPos of (0.5, 0.2) on a 1000 by
		// 500 screen gives a rect corner at (500, 100); GUI rects count y from the top.
		Vector3 realViewportPos =  Camera.main.ViewportToScreenPoint(buttonViewportPos);
		Rect buttonRect = new Rect(realViewportPos.x,realViewportPos.y,buttonSize,buttonSize);
		// An empty style draws only the texture, without the default button background.
		GUIStyle style = new GUIStyle();
		if (GUI.Button(buttonRect,startGameButton,style))
		{
			loadLevel = true;
			Camera.main.GetComponentInChildren<FadeObject>().StartFadeOut();
		}
	}
}
