using UnityEngine;

public class IslandMusicTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Plays the parent's audio only while that audio is disabled, so re-entering does not restart
	/// a track that is already playing.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (transform.parent.audio.enabled == false && other.tag == "PlayerObject")
		{
			transform.parent.audio.enabled = true;
			transform.parent.audio.Play();
		}
	}
}
