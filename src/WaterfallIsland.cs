/*
 * Every timeBetweenSpawns seconds, spawns one randomly chosen water prefab as a child at each
 * local position in spawningPos. spawnTimer starts at zero, so the first spawn happens on the
 * first frame.
 */
using UnityEngine;

public class WaterfallIsland : MonoBehaviour {
	public GameObject[] waterPrefabs;
	public Vector3[] spawningPos;
	public float timeBetweenSpawns;
	private float spawnTimer;
	public AudioClip water;
	public float minDistanceForAudio;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		spawnTimer -= Time.deltaTime;
		if(spawnTimer < 0){
			spawn();
			spawnTimer = timeBetweenSpawns;
		}
	}

	void spawn(){
		foreach(Vector3 pos in spawningPos){
			GameObject prefab = Instantiate(waterPrefabs[Mathf.RoundToInt(Random.Range(0,waterPrefabs.Length))]) as GameObject;
			prefab.transform.parent = transform;
			prefab.transform.localPosition = pos;
		}
	}
}
