/*
 * Scrolls every child of this object down, or left when horizontal is set, at speed units per
 * second. Any child that passes bottomY on that axis is destroyed and replaced by a new prefab at
 * topY on the same axis.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour {

	public bool horizontal;
	public float speed;
	public float topY;
	public float bottomY;

	public GameObject prefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		foreach (Transform child in this.transform)
		{
			if (!horizontal)
			{
				child.position += Vector3.down * speed * Time.deltaTime;
			}
			else
			{
				child.position += Vector3.left * speed * Time.deltaTime;
			}

			if ((child.transform.position.y < bottomY && !horizontal) || (child.transform.position.x < bottomY && horizontal))
			{
				Destroy(child.gameObject);
				GameObject newBlockObject = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
				if (!horizontal)
				{
					newBlockObject.transform.position = new Vector3(0,topY,0);
				}
				else
				{
					newBlockObject.transform.position = new Vector3(topY,0,0);
				}
				// The position is set before parenting, and assigning a parent keeps the world
				// position, so the new block starts at world topY.
				newBlockObject.transform.parent = this.transform;
			}
		}
	}
}
