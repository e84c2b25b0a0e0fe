// A stand-in for the Unity engine: the host's player loop (Engine) and the engine's static services.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Does what the engine's player loop and editor would: levels, prefabs and one frame at a time.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
		static string levelToLoad;
		static bool inFrame, building;
		static float time;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();

		public static Vector3 MousePosition;
		public static readonly List<string> Drawn = new List<string>();

		public static void Reset()
		{
			objects.Clear();
			levels.Clear();
			pending.Clear();
			doomed.Clear();
			held.Clear();
			wasHeld.Clear();
			Drawn.Clear();
			Physics2D.contacts.Clear();
			levelToLoad = null;
			time = 0f;
			MousePosition = Vector3.zero;
			Application.loadedLevelName = "";
			Random.generator = new System.Random(1);
		}

		public static void AddLevel(string name, Action build) { levels.Add((name, build)); }

		public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

		public static void Step(params KeyCode[] keys)
		{
			inFrame = true;
			Flush();
			if (levelToLoad != null)
				Load();
			wasHeld = held;
			held = new HashSet<KeyCode>(keys);
			time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.Running && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			// FixedUpdate runs exactly once per step here, unlike Unity, where a frame may run it
			// zero or several times depending on elapsed time.
			Send("FixedUpdate");
			Physics2D.Simulate();
			Send("Update");
			Send("LateUpdate");
			Drawn.Clear();
			Send("OnGUI");
			foreach (var entry in doomed.Where(d => d.at <= time + 1e-4f).ToList())
			{
				doomed.Remove(entry);
				Remove(entry.obj);
			}
			inFrame = false;
		}

		internal static IEnumerable<GameObject> Active() { return objects.Where(o => o.InScene && o.activeInHierarchy).ToList(); }

		static List<MonoBehaviour> Behaviours() { return objects.Where(o => o.InScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.Running && behaviour.started)
					behaviour.Call(message);
		}

		internal static void LoadLevel(string name) { levelToLoad = name; }

		static void Load()
		{
			string name = levelToLoad;
			levelToLoad = null;
			int index = levels.FindIndex(l => l.name == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			foreach (GameObject obj in objects.Where(o => o.InScene && o.transform.parent == null && !o.keep).ToList())
				Remove(obj);
			Application.loadedLevelName = name;
			building = true;
			levels[index].build();
			building = false;
			Flush();
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.Running)
					behaviour.Call("OnLevelWasLoaded", index);
		}

		/// <summary>
		/// Sends Awake, OnEnable and OnDisable as a behaviour's state asks; while the host builds, waits until it is done.
		/// </summary>
		internal static void Refresh(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null)
				return;
			// Outside a step or while a level is built, Awake and OnEnable wait in pending until
			// the next Flush, unlike Unity, which calls them inside AddComponent on an active
			// object.
			if (!inFrame || building)
			{
				if (!pending.Contains(behaviour))
					pending.Add(behaviour);
				return;
			}
			bool live = !behaviour.IsDead && behaviour.gameObject.InScene && behaviour.gameObject.activeInHierarchy;
			if (live && !behaviour.awoken)
			{
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
			if (behaviour.awoken && (live && behaviour.enabled) != behaviour.onEnableSent)
			{
				behaviour.onEnableSent = !behaviour.onEnableSent;
				behaviour.Call(behaviour.onEnableSent ? "OnEnable" : "OnDisable");
			}
		}

		static void Flush()
		{
			while (pending.Count > 0)
			{
				MonoBehaviour behaviour = pending[0];
				pending.RemoveAt(0);
				Refresh(behaviour);
			}
		}

		internal static void Destroy(GameObject obj, float delay)
		{
			if (obj != null)
				doomed.Add((obj, time + delay));
		}

		static void Remove(GameObject obj)
		{
			if (obj.destroyed)
				return;
			foreach (GameObject part in obj.transform.Tree())
				part.destroyed = true;
			obj.transform.parent?.children.Remove(obj.transform);
			objects.RemoveAll(o => o.destroyed);
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in map.Values.OfType<Component>())
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Object value = field.GetValue(component) as Object;
					if ((object)value != null && map.ContainsKey(value))
						field.SetValue(component, map[value]);
				}
			foreach (GameObject obj in copy.transform.Tree())
				foreach (Component component in obj.components.ToList())
					Refresh(component);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			Transform t = copy.transform, from = original.transform;
			t.parent = parent;
			t.localPosition = from.localPosition;
			t.localRotation = from.localRotation;
			t.localScale = from.localScale;
			map[original] = copy;
			map[from] = t;
			foreach (Component component in original.components.Skip(1))
			{
				Component c = component.Copy(copy);
				copy.components.Add(c);
				map[component] = c;
			}
			foreach (Transform child in from.children)
				CopyTree(child.gameObject, t, map);
			return copy;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is a fixed 0.02 seconds in this stub, so every step advances time by the same
		/// amount, unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 800 × 600 here, unlike Unity, where these give the current window
		/// size in pixels.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		internal static void LogError(string message) { Console.Error.WriteLine(message); }
	}

	public static class Random
	{
		/// <summary>
		/// The generator is seeded with 1 here and again by Reset, so every run gives the same
		/// numbers, unlike Unity, which starts from a varying seed.
		/// </summary>
		internal static System.Random generator = new System.Random(1);

		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}

	/// <summary>The keys that the game's controls are bound to; Mouse0 is the left mouse button.</summary>
	public enum KeyCode
	{
		None, Space, A, D, S, Mouse0
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.MousePosition; } }

		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.held.Contains(key) && !Engine.wasHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !Engine.held.Contains(key) && Engine.wasHeld.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
	}

	public static class GUI
	{
		public static void Label(Rect position, Texture2D image) { Engine.Drawn.Add(image?.name); }

		public static void Label(Rect position, string text, GUIStyle style) { Engine.Drawn.Add(text); }

		/// <summary>
		/// True in the frame the left button is released over the rect (GUI rects start at the top left).
		/// </summary>
		public static bool Button(Rect position, Texture2D image, GUIStyle style)
		{
			Engine.Drawn.Add(image?.name);
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}
}
