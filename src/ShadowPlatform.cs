/*
 * Keeps a platform and its direct child sprites tinted shadowColor until every listed enemy's
 * SpriteRenderer is disabled. It then activates softTrigger, fades the tint toward white over
 * colorChangeDuration seconds and disables itself.
 */
using UnityEngine;

public class ShadowPlatform : MonoBehaviour 
{
	public GameObject[] enemies;
	public GameObject softTrigger;
	public Color shadowColor;
	public float colorChangeDuration;
	float changeLerpValue;



	// Use this for initialization
	void Start () 
	{
		setColor(shadowColor);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(areEnemiesDead())
		{
			softTrigger.SetActive(true);
			changeLerpValue += 1/colorChangeDuration * Time.deltaTime;
			changeLerpValue = Mathf.Clamp(changeLerpValue, 0 , 1);

			setColor(colorLerp(shadowColor, new Color(1,1,1,1), changeLerpValue));

			// The Clamp above makes the value land on exactly 1, so the equality test ends the
			// fade.
			if(changeLerpValue == 1)
			{
				this.enabled = false;
			}
		}
	}

	bool areEnemiesDead()
	{
		// An empty enemies array counts as all dead, so the fade starts on the first frame.
		foreach (GameObject enemy in enemies) 
		{
			if(enemy.GetComponent<SpriteRenderer>().enabled)
			{
				return false;
			}
		}

		return true;
	}

	void setColor(Color thisColor)
	{
		GetComponent<SpriteRenderer>().color = thisColor;
		foreach (Transform child in transform) 
		{
			SpriteRenderer spriteRenderer = child.gameObject.GetComponent <SpriteRenderer>();
			if(spriteRenderer != null)
			{
				spriteRenderer.color = thisColor;
			}
		}
	}

	Color colorLerp(Color from, Color to, float lerpValue)
	{
		return new Color(Mathf.Lerp(from.r, 1, lerpValue), 
						 Mathf.Lerp(from.g, 1, lerpValue), 
						 Mathf.Lerp(from.b, 1, lerpValue), 
						 Mathf.Lerp(from.a, 1, lerpValue));
	}
}
