/*
 * Holds the key bindings set in the Inspector behind getters; Awake stores the component in the
 * static instance, which PlayerMovement reads every frame.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour {

	public static PlayerControls instance;

	public KeyCode jump;
	public KeyCode left;
	public KeyCode right;
	public KeyCode down;
	public KeyCode shoot;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public KeyCode GetJump(){
		return jump;
	}

	public KeyCode GetLeft(){
		return left;
	}

	public KeyCode GetRight(){
		return right;
	}

	public KeyCode GetDown(){
		return down;
	}

	public KeyCode GetShoot(){
		return shoot;
	}
}
