// Stand-in of the Unity engine: 2D physics. Gravity and velocity move the bodies; overlapping
// colliders get trigger and collision messages. There is no bounce response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>
		/// Nothing here ever applies angularVelocity, so bodies never turn, whereas Unity rotates a
		/// body by it on each physics step.
		/// </summary>
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;

		/// <summary>
		/// Force acts over one physics step.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += force * (Time.deltaTime / mass);
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 center { get { return (Vector2)transform.position + offset; } }

		/// <summary>
		/// The Rigidbody2D on this object or on a parent.
		/// </summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		/// <summary>
		/// The point of this shape nearest to point; point itself when it is inside.
		/// </summary>
		internal abstract Vector2 Closest(Vector2 point);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 Closest(Vector2 point)
		{
			var away = point - center;
			return away.magnitude <= radius ? point : center + away * (radius / away.magnitude);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Closest(Vector2 point)
		{
			return new Vector2(Mathf.Clamp(point.x, center.x - size.x / 2f, center.x + size.x / 2f), Mathf.Clamp(point.y, center.y - size.y / 2f, center.y + size.y / 2f));
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; }

		internal Collision2D(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}
	}

	public static class Physics2D
	{
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// An ignored pair gets neither collision nor trigger messages.
		/// </summary>
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (ignore)
				ignored.Add(Pair(collider1, collider2));
			else
				ignored.Remove(Pair(collider1, collider2));
		}

		/// <summary>
		/// The layerMask argument is ignored here and every enabled collider can match, whereas
		/// Unity only tests colliders on the layers in the mask.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			return Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && (c.Closest(point) - point).magnitude < 1e-4f);
		}

		static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b)
		{
			return a.id < b.id ? (a, b) : (b, a);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is BoxCollider2D box1 && b is BoxCollider2D box2)
				return Math.Abs(box1.center.x - box2.center.x) * 2f < box1.size.x + box2.size.x
					&& Math.Abs(box1.center.y - box2.center.y) * 2f < box1.size.y + box2.size.y;
			var circle = a as CircleCollider2D ?? (CircleCollider2D)b;
			var other = circle == a ? b : a;
			return (other.Closest(circle.center) - circle.center).magnitude < circle.radius;
		}

		internal static void Step(float deltaTime)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				body.velocity += new Vector2(0f, -9.81f * body.gravityScale * deltaTime);
				body.transform.position += (Vector3)(body.velocity * deltaTime);
			}

			var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					var pair = Pair(colliders[i], colliders[j]);
					var (a, b) = pair;
					if ((a.attachedRigidbody != null || b.attachedRigidbody != null) && a.transform.root != b.transform.root
						&& !ignored.Contains(pair) && Overlap(a, b))
						touching.Add(pair);
				}

			foreach (var (a, b) in touching)
			{
				if (a.isTrigger || b.isTrigger)
					Tell(a, b, contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				else if (!contacts.Contains((a, b)))
					Tell(a, b, "OnCollisionEnter2D");
			}
			foreach (var (a, b) in contacts)
				if (!touching.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a.isActiveAndEnabled && b.isActiveAndEnabled)
					Tell(a, b, "OnTriggerExit2D");
			contacts = touching;
		}

		/// <summary>
		/// Sends the message to the scripts on both sides.
		/// </summary>
		static void Tell(Collider2D a, Collider2D b, string message)
		{
			bool trigger = message.StartsWith("OnTrigger");
			foreach (var (self, other) in new[] { (a, b), (b, a) })
				foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
					if (script.isActiveAndEnabled)
						script.Send(message, trigger ? other : (object)new Collision2D(other.gameObject));
		}

		internal static void Reset()
		{
			ignored.Clear();
			contacts.Clear();
		}
	}
}
