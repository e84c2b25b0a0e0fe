using UnityEngine;

public class Mathfx
{
	/// <summary>
	/// Eases from start to end as value goes from 0 to 1, slow at both ends (smoothstep). A value
	/// outside 0 to 1 is clamped, so it gives exactly start or end.
	/// </summary>
	public static float Hermite(float start, float end, float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}
}
