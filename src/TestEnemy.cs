/*
 * An enemy that moves back and forth between startPos plus and startPos minus a random offset, and
 * is destroyed once DamageEnemy brings its health to zero or below.
 */
using UnityEngine;

public class TestEnemy : MonoBehaviour
{
	public int health;

	public float speed;
	private Vector3 movementObjective;
	private Vector3 startPos;
	private bool goingDown = false;

	// Use this for initialization
	void Start()
	{
		startPos = transform.position;

		// Each offset component is drawn from -2 to 2, for example (1.5, -0.4, 0); z stays 0.
		movementObjective = new Vector3(Random.Range(-1f,1f) * 2, Random.Range(-1f,1f) * 2);
	}
	

	void Update()
	{
		if(goingDown)
		{
			transform.position = Vector3.MoveTowards(transform.position, startPos - movementObjective, speed * Time.deltaTime);

			// The exact comparison works because MoveTowards returns the target itself once it is
			// within one step.
			if(transform.position == startPos - movementObjective)
			{
				goingDown = false;
			}
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, startPos + movementObjective, speed * Time.deltaTime);

			if(transform.position == startPos + movementObjective)
			{
				goingDown = true;
			}
		}
	}

	public void DamageEnemy(int amount)
	{
		health -= amount;
		if(health <= 0)
		{
			Destroy(gameObject);
		}
	}
}
