// Stand-in for the Unity engine's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D and the step
// that moves bodies and sends OnTriggerEnter2D when two colliders start to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float rotation;
		public bool isKinematic;
		internal Vector2? move;

		/// <summary>That of its transform.</summary>
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		/// <summary>Applied at the next physics step.</summary>
		public void MovePosition(Vector2 target) { move = target; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
	}

	public static class Physics2D
	{
		const float Gravity = 9.81f;
		static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static List<BoxCollider2D> colliders = new List<BoxCollider2D>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		internal static void Reset()
		{
			bodies.Clear();
			colliders.Clear();
			touching.Clear();
			ignored = new bool[32, 32];
		}

		internal static void Track(Component c)
		{
			if (c is Rigidbody2D body) bodies.Add(body);
			if (c is BoxCollider2D box) colliders.Add(box);
		}

		internal static void Forget(Component c)
		{
			if (c is Rigidbody2D body) bodies.Remove(body);
			if (c is BoxCollider2D box) colliders.Remove(box);
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody2D b in bodies.ToArray())
			{
				if (!b.gameObject.activeInHierarchy) continue;
				if (b.move.HasValue)
				{
					b.position = b.move.Value;
					b.move = null;
				}
				else if (!b.isKinematic)
				{
					b.velocity.y -= Gravity * b.gravityScale * dt;
					b.position = b.position + b.velocity * dt;
				}
			}
			// Only BoxCollider2D takes part here; colliders of other Collider2D types never
			// overlap, unlike Unity.
			var live = colliders.FindAll(c => c.isEnabled && c.gameObject.activeInHierarchy);
			var boxes = live.ConvertAll(Bounds);
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			var entered = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					BoxCollider2D a = live[i], b = live[j];
					if (ignored[a.gameObject.layer, b.gameObject.layer] || !Overlap(boxes[i], boxes[j])) continue;
					Rigidbody2D bodyA = BodyOf(a.transform);
					if (bodyA != null && ReferenceEquals(bodyA, BodyOf(b.transform))) continue;
					now.Add((a, b));
					// Every overlap counts as a trigger here, with no isTrigger check and no
					// pushing apart; Unity sends OnTriggerEnter2D only when one of the two
					// colliders is a trigger, and otherwise resolves a collision.
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			}
			touching = now;
			foreach ((BoxCollider2D a, BoxCollider2D b) in entered)
			{
				a.gameObject.SendTrigger(b);
				b.gameObject.SendTrigger(a);
			}
		}

		static void SendTrigger(this GameObject go, Collider2D other)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Host.Call(mb, "OnTriggerEnter2D", other);
		}

		static Rigidbody2D BodyOf(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
				if (body != null) return body;
			}
			return null;
		}

		/// <summary>Centre and half size in the world, both scaled by the transform's lossy scale.</summary>
		static Vector4 Bounds(BoxCollider2D c)
		{
			Vector3 s = c.transform.lossyScale, p = c.transform.position;
			return new Vector4(p.x + c.offset.x * s.x, p.y + c.offset.y * s.y,
				Math.Abs(c.size.x * s.x) / 2f, Math.Abs(c.size.y * s.y) / 2f);
		}

		static bool Overlap(Vector4 a, Vector4 b)
		{
			return Math.Abs(a.x - b.x) < a.z + b.z && Math.Abs(a.y - b.y) < a.w + b.w;
		}

		struct Vector4
		{
			public float x, y, z, w;
			public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		}
	}
}
