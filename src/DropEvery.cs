using UnityEngine;

/// <summary>
/// Every time seconds, spawns a heart or an arrow through the DropSpawner on the same object.
/// </summary>
public class DropEvery : MonoBehaviour {

	public bool heart;

	public float time;

	private float timer;

	// Use this for initialization
	void Start () {
		timer = time;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if (timer < 0f)
		{
			if (heart)
			{
				GetComponent<DropSpawner>().spawnHeart();
			}
			else
			{
				GetComponent<DropSpawner>().spawnArrow();
			}
			// The timer resets to the full time rather than carrying the overshoot over, so drops
			// drift slightly later each cycle.
			timer = time;
		}
	}
}
