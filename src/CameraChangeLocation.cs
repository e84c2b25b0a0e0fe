using UnityEngine;

//Change a camera's position to the given

public class CameraChangeLocation : MonoBehaviour
{
	public bool isChangingCameraPos;
	private float timer = 0;

	private Vector3 originalPos;
	private Vector3 newPos;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}


	private void LateUpdate()
	{
		if(isChangingCameraPos)
		{
			timer -= Time.deltaTime;

			if(timer < 0)
			{
				isChangingCameraPos = false;
			}
		}
	}


	/// <summary>
	/// Snaps the camera to pos at once and keeps isChangingCameraPos true for one tenth of a
	/// second, so other scripts can read the jump through NewPosDiff.
	/// </summary>
	public void ChangePos(Vector3 pos)
	{
		isChangingCameraPos = true;
		originalPos = transform.position;
		newPos = pos;
		transform.position = pos;

		// 1/10 = 0.1 s, a few frames at common frame rates.
		timer = 1f / 10f;
	}


	/// <summary>
	/// Offset of the last jump; it stays valid after the flag clears, until the next ChangePos.
	/// </summary>
	public Vector3 NewPosDiff()
	{
		return newPos - originalPos;
	}
}
