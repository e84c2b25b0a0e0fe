// A stand-in for the Unity engine: plain 2D physics (bodies move by their velocity, box overlaps send the
// trigger and collision messages, line casts against boxes). No gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public bool fixedAngle;

		/// <summary>Mass 1, applied over one physics step.</summary>
		public void AddForce(Vector2 force)
		{
			if (!isKinematic)
				velocity += force * Time.deltaTime;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual Vector2 Size { get { return Vector2.one; } }

		internal Rigidbody2D Body { get { return GetComponentInParent<Rigidbody2D>(); } }

		/// <summary>
		/// The box ignores rotation and treats a circle as its bounding square, unlike Unity's real
		/// shapes.
		/// </summary>
		internal (Vector2 min, Vector2 max) Box
		{
			get
			{
				Vector3 scale = transform.LossyScale, centre = transform.position;
				Vector2 half = new Vector2(Math.Abs(Size.x * scale.x) / 2, Math.Abs(Size.y * scale.y) / 2);
				return (new Vector2(centre.x - half.x, centre.y - half.y), new Vector2(centre.x + half.x, centre.y + half.y));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Size { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 Size { get { return new Vector2(2 * radius, 2 * radius); } }
	}

	/// <summary>
	/// A polygon gets the default 1 x 1 box here, scaled by the transform, not its outline as in
	/// Unity.
	/// </summary>
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>Pairs that overlapped in the last step, and whether either side was a trigger.</summary>
		internal static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Simulate()
		{
			foreach (Rigidbody2D body in Engine.Active().Select(o => o.rigidbody2D).Where(b => b != null && !b.isKinematic))
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

			List<Collider2D> colliders = Engine.Active().SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.Body, bodyB = b.Body;
					if ((bodyA != null || bodyB != null) && bodyA != bodyB && Overlap(a.Box, b.Box))
						now[(a, b)] = a.isTrigger || b.isTrigger;
				}
			foreach (var pair in now)
				Report(pair.Key, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key) && !p.Key.Item1.IsDead && !p.Key.Item2.IsDead).ToList())
				Report(pair.Key, pair.Value, "Exit");
			contacts = now;
		}

		static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		static void Report((Collider2D a, Collider2D b) pair, bool trigger, string phase)
		{
			Tell(pair.a, pair.b, trigger, phase);
			Tell(pair.b, pair.a, trigger, phase);
		}

		static void Tell(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
			foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				behaviour.Call((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", argument);
		}

		/// <summary>True when the segment touches the box of an enabled collider, on an active object, on a layer in the mask.</summary>
		public static bool Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			return Engine.Active().Where(o => (layerMask & (1 << o.layer)) != 0)
				.SelectMany(o => o.components.OfType<Collider2D>()).Any(c => c.enabled && Crosses(start, end, c.Box));
		}

		static bool Crosses(Vector2 start, Vector2 end, (Vector2 min, Vector2 max) box)
		{
			float enter = 0f, leave = 1f;
			float[] from = { start.x, start.y }, delta = { end.x - start.x, end.y - start.y };
			float[] min = { box.min.x, box.min.y }, max = { box.max.x, box.max.y };
			for (int axis = 0; axis < 2; axis++)
			{
				if (Math.Abs(delta[axis]) < 1e-9f)
				{
					if (from[axis] < min[axis] || from[axis] > max[axis])
						return false;
					continue;
				}
				float t1 = (min[axis] - from[axis]) / delta[axis], t2 = (max[axis] - from[axis]) / delta[axis];
				enter = Math.Max(enter, Math.Min(t1, t2));
				leave = Math.Min(leave, Math.Max(t1, t2));
			}
			return enter <= leave;
		}
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>
		/// An unknown name is given a new layer number here (the first one 8, then 9, and so on),
		/// unlike Unity, which returns -1 for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.ContainsKey(layerName))
				layers[layerName] = layers.Count + 7;
			return layers[layerName];
		}
	}
}
