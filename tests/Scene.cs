using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's levels and runs frames as a player gives input.
/// </summary>
static class Scene
{
	public static void Load(string level)
	{
		Engine.Reset();
		Levels.Register();
		Application.LoadLevel(level);
		Engine.Step();
	}

	/// <summary>Loads the Island with its bat put away, so that nothing shoots at the player; returns the bat.</summary>
	public static BatBehavior IslandWithoutBat()
	{
		Load("Island");
		BatBehavior bat = GameObject.Find("Bat").GetComponent<BatBehavior>();
		bat.gameObject.SetActive(false);
		Run(3);
		return bat;
	}

	public static void Run(int frames, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(keys);
		}
	}

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("PlayerObject"); } }

	public static FadeObject.fadeState Fade { get { return Camera.main.GetComponentInChildren<FadeObject>().state; } }

	/// <summary>Screen pixels of a world point, for Engine.MousePosition.</summary>
	public static Vector3 OnScreen(Vector3 world)
	{
		Camera camera = Camera.main;
		return camera.ViewportToScreenPoint(camera.WorldToViewportPoint(world));
	}
}
