/*
 * Shows the first child only while the object tagged PlayerObject is within distance of this
 * object, and hides it beyond that. At exactly distance neither branch runs, so the child keeps
 * its current state.
 */
using UnityEngine;

public class DisenableAtDistance : MonoBehaviour {

	public float distance;

	private Vector3 startPos;

	private GameObject player;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
		player = GameObject.FindGameObjectWithTag("PlayerObject");
	}
	
	// Update is called once per frame
	void Update () {
		if (Vector3.Distance(transform.position, player.transform.position) > distance)
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
		else if (Vector3.Distance(transform.position, player.transform.position) < distance && !transform.GetChild(0).gameObject.activeInHierarchy)
		{
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}
}
