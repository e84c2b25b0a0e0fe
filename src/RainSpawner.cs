/*
 * After each random interval, instantiates a random number of raindrops as children, each with a
 * random height and fall speed. Every array is read as a min and max pair, so each needs at least
 * two elements.
 */
using UnityEngine;

public class RainSpawner : MonoBehaviour {
	public GameObject rainPrefab;
	public float[] speed;
	public int[] rainPerSpawn;
	public float[] rainHeight;	//y Scale
	public float[] timeInbetweenSpawns;
	private float timer;

	// Use this for initialization
	void Start () {
		timer = Random.Range(timeInbetweenSpawns[0],timeInbetweenSpawns[1]);	
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if(timer < 0){
			// The int overload of Random.Range excludes the maximum, so rainPerSpawn of 2 and 5
			// yields 2, 3 or 4 drops.
			spawn(Mathf.RoundToInt(Random.Range(rainPerSpawn[0],rainPerSpawn[1])));
			timer = Random.Range(timeInbetweenSpawns[0],timeInbetweenSpawns[1]);
		}
	}

	void spawn(int amount){
		for(int i = 0; i < amount; i++){
			GameObject Rain = Instantiate(rainPrefab, transform.position, Quaternion.identity) as GameObject;
			Rain.transform.localScale = new Vector3(Rain.transform.localScale.x, Random.Range(rainHeight[0],rainHeight[1]), 1);
			Rain.GetComponent<Rain>().SetSpeed(Random.Range(speed[0],speed[1]));
			Rain.transform.parent = transform;
		}
	}
}
