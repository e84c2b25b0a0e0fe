// A stand-in for the Unity engine: the camera and the plain parts, which only keep what is set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera; the view is 2 x orthographicSize high and follows Screen's aspect across.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main { get { return Engine.Active().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }

		Vector3 extent { get { return new Vector3(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize, 1); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = position - transform.position, e = extent;
			return new Vector3(p.x / e.x + 0.5f, p.y / e.y + 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 e = extent;
			return transform.position + new Vector3((position.x - 0.5f) * e.x, (position.y - 0.5f) * e.y, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z)); }
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Texture2D : Object { }
	public class Font : Object { }
	public class RuntimeAnimatorController : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying turns true whenever a clip is set and never goes back to false, unlike Unity,
		/// where it turns false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		/// <summary>
		/// Plays nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class TrailRenderer : Component
	{
		public bool enabled = true;
	}
}
