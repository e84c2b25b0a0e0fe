using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's levels, or builds a small scene, and runs frames as a player gives input.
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

	public static void Run(int frames, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(keys);
		}
	}

	public static GameObject Make(string name, float x, float y, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.position = new Vector3(x, y, 0);
		return obj;
	}

	/// <summary>A main camera at (x, y) with its fade child, for scenes built without the example's levels.</summary>
	public static GameObject Camera(float x = 0f, float y = 0f)
	{
		GameObject camera = Make("Main Camera", x, y, "MainCamera");
		camera.transform.position = new Vector3(x, y, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraChangeLocation>();
		GameObject fade = Make("Fade", x, y);
		fade.transform.parent = camera.transform;
		fade.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		fade.AddComponent<FadeObject>();
		return camera;
	}

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("PlayerObject"); } }

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static FadeObject.fadeState Fade { get { return UnityEngine.Camera.main.GetComponentInChildren<FadeObject>().state; } }

	/// <summary>Screen pixels of a world point, for Engine.MousePosition.</summary>
	public static Vector3 OnScreen(Vector3 world)
	{
		Camera camera = UnityEngine.Camera.main;
		return camera.ViewportToScreenPoint(camera.WorldToViewportPoint(world));
	}
}
