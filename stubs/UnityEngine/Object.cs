// A stand-in for the Unity engine: objects, components and the scene graph, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool IsDead { get { return destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.IsDead, bNull = (object)b == null || b.IsDead;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only game objects are destroyed in this stub: a component passed in becomes null and is
		/// ignored, unlike Unity, which removes that component from its object.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj as GameObject, t); }

		public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).transform.Root.gameObject.keep = true; }

		/// <summary>
		/// The original must be a game object in this stub, and a component throws on the cast,
		/// unlike Unity, which clones the component's whole object and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Transform from = ((GameObject)original).transform;
			return Engine.Clone(from.gameObject, from.position, from.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone((GameObject)original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, keep, prefab;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		internal bool InScene { get { return !destroyed && !transform.Root.gameObject.prefab; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Refresh(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null && child.gameObject.activeInHierarchy)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			foreach (GameObject obj in transform.Tree())
				foreach (Component component in obj.components.ToList())
					Engine.Refresh(component);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= behaviour.Call(methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			foreach (GameObject obj in transform.Tree())
				foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
					behaviour.Call(methodName, value);
		}

		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(o => o.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(o => o.tag == tag); }

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool IsDead { get { return destroyed || gameObject.destroyed; } }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() != null)
					return t.GetComponent<T>();
			return null;
		}

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal virtual Component Copy(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; Engine.Refresh(this); }
		}

		internal bool Running { get { return isEnabled && gameObject.InScene && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started, onEnableSent;

		internal bool Call(string methodName, object value = null)
		{
			MethodInfo method;
			if (!methods.TryGetValue((GetType(), methodName), out method))
				methods[(GetType(), methodName)] = method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			try
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		internal override Component Copy(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy(owner);
			copy.awoken = copy.started = copy.onEnableSent = false;
			return copy;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = pos;
				rotation = rot;
			}
		}

		internal Transform Root { get { return parent == null ? this : parent.Root; } }

		internal Vector3 LossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.LossyScale, localScale); } }

		internal IEnumerable<GameObject> Tree()
		{
			yield return gameObject;
			foreach (Transform child in children.ToList())
				foreach (GameObject obj in child.Tree())
					yield return obj;
		}

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? p : parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
