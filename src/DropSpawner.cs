/*
 * Spawns an arrow or heart pickup at this object's position, with Spawn picking one through roll
 * and the other two methods forcing a kind.
 */
using UnityEngine;

public class DropSpawner : MonoBehaviour {
	public GameObject arrowDropPrefab;
	public GameObject heartDropPrefab;
	/// <summary>
	/// Arrow odds are one in chance; at 1 or 0 the roll can never give 1, so Spawn always drops a
	/// heart.
	/// </summary>
	public int chance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Spawn() {
		if (roll()) {
			GameObject arrowDrop = Instantiate(arrowDropPrefab) as GameObject;
			arrowDrop.transform.position = transform.position;
		} else {
			GameObject heartDrop = Instantiate(heartDropPrefab) as GameObject;
			heartDrop.transform.position = transform.position;
		}
	}

	public void spawnHeart() {
		GameObject heartDrop = Instantiate(heartDropPrefab) as GameObject;
		heartDrop.transform.position = transform.position;
	}

	public void spawnArrow() {
		GameObject arrowDrop = Instantiate(arrowDropPrefab) as GameObject;
		arrowDrop.transform.position = transform.position;
	}

	bool roll() {
				// Integer Range excludes chance, so chance 4 yields 0 to 3 and only 1 means arrow.
				int rand = Mathf.RoundToInt(Random.Range (0, chance));
				if (rand == 1) {
						return true;
				}
				return false;
		}
}
