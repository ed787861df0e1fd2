// Stand-in for the Unity engine's 2D physics: box and circle colliders as axis-aligned shapes, every active
// Rigidbody2D moved by its velocity (a dynamic one also by gravity, and pushed out of solids through its own
// solid colliders; a kinematic one never pushed), trigger messages, and the Physics2D queries the game's scripts
// make (OverlapCircle, Raycast, RaycastAll, BoxCast, BoxCastAll).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		/// <summary>
		/// Only stored: bodies never rotate here, so freezing rotation changes nothing.
		/// </summary>
		public bool freezeRotation
		{
			get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
			set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal Vector2 Center
		{
			get
			{
				var s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}
		internal abstract Vector2 Extents { get; }
		internal Vector2 Min => Center - Extents;
		internal Vector2 Max => Center + Extents;
		public Bounds bounds => new Bounds(Center, (Vector3)(Extents * 2));
		internal virtual bool Overlaps(Vector2 point, float radius)
		{
			var closest = new Vector2(Mathf.Clamp(point.x, Min.x, Max.x), Mathf.Clamp(point.y, Min.y, Max.y));
			return (closest - point).sqrMagnitude <= radius * radius;
		}
		internal bool Live => !destroyed && enabled && gameObject.Live;
		internal bool Dynamic { get { var body = attachedRigidbody; return body != null && !body.isKinematic; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Extents
		{
			get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override Vector2 Extents => new Vector2(WorldRadius, WorldRadius);
		internal override bool Overlaps(Vector2 point, float r) => (point - Center).sqrMagnitude <= (r + WorldRadius) * (r + WorldRadius);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		/// <summary>
		/// A constant here, applied only along y; Unity's Physics2D.gravity is a settable vector,
		/// by default (0, -9.81).
		/// </summary>
		public const float Gravity = -9.81f;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() => touching.Clear();

		static List<Collider2D> Colliders() =>
			Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live).ToList();

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) return ca.Overlaps(cb.Center, cb.WorldRadius);
			if (a is CircleCollider2D c1) return b.Overlaps(c1.Center, c1.WorldRadius);
			if (b is CircleCollider2D c2) return a.Overlaps(c2.Center, c2.WorldRadius);
			return a.Min.x <= b.Max.x && b.Min.x <= a.Max.x && a.Min.y <= b.Max.y && b.Min.y <= a.Max.y;
		}

		internal static void Step(float dt)
		{
			var colliders = Colliders();
			var solids = colliders.Where(c => !c.isTrigger && !c.Dynamic).ToList();
			var bodies = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).Where(b => !b.destroyed).ToList();
			foreach (var body in bodies)
			{
				var v = body.velocity;
				if (!body.isKinematic) v.y += Gravity * body.gravityScale * dt;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
				body.transform.position += (Vector3)(v * dt);
				// Solid contacts only push the body out; no OnCollisionEnter2D, OnCollisionStay2D
				// or OnCollisionExit2D messages are sent, unlike Unity.
				foreach (var own in colliders.Where(c => !c.isTrigger && !body.isKinematic && c.attachedRigidbody == body))
					foreach (var solid in solids)
						if (own.Live && solid.Live && Overlap(own, solid)) PushOut(body, own, solid, ref v);
				body.velocity = v;
			}
			SendTriggers(Colliders());
		}

		// Moves the body out of the solid along the axis of least overlap and stops its motion into it.
		static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid, ref Vector2 v)
		{
			float dx = Math.Min(own.Max.x - solid.Min.x, solid.Max.x - own.Min.x);
			float dy = Math.Min(own.Max.y - solid.Min.y, solid.Max.y - own.Min.y);
			if (dx <= 0 || dy <= 0) return;
			Vector2 push;
			if (dx < dy)
			{
				push = new Vector2(own.Center.x < solid.Center.x ? -dx : dx, 0);
				if (v.x * push.x < 0) v.x = 0;
			}
			else
			{
				push = new Vector2(0, own.Center.y < solid.Center.y ? -dy : dy);
				if (v.y * push.y < 0) v.y = 0;
			}
			body.transform.position += (Vector3)push;
		}

		static void SendTriggers(List<Collider2D> colliders)
		{
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody != null || b.attachedRigidbody != null) && Overlap(a, b))
						now.Add((a, b));
				}
			var before = touching;
			touching = now;
			foreach (var (a, b) in now) Message(a, b, before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var (a, b) in before.Where(p => !now.Contains(p))) Message(a, b, "OnTriggerExit2D");
		}

		static void Message(Collider2D a, Collider2D b, string message)
		{
			if (!a.destroyed) Engine.Send(a.gameObject, message, b, SendMessageOptions.DontRequireReceiver);
			if (!b.destroyed) Engine.Send(b.gameObject, message, a, SendMessageOptions.DontRequireReceiver);
		}

		// Queries over the live colliders, nearest first.
		static IEnumerable<Collider2D> InMask(int layerMask) => Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

		/// <summary>
		/// Like the casts below, the default mask -1 also takes the Ignore Raycast layer, which
		/// Unity's default, DefaultRaycastLayers, leaves out.
		/// </summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
			InMask(layerMask).FirstOrDefault(c => c.Overlaps(point, radius));

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1) =>
			Cast(origin, Vector2.zero, direction, distance, layerMask).FirstOrDefault();
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1) =>
			Cast(origin, Vector2.zero, direction, distance, layerMask);
		/// <summary>
		/// The angle is ignored and the box stays axis-aligned; Unity rotates the cast box by it.
		/// </summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1) =>
			Cast(origin, size, direction, distance, layerMask).FirstOrDefault();
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1) =>
			Cast(origin, size, direction, distance, layerMask);

		// A box swept along the direction hits what its centre's ray hits on each collider grown by half the box.
		static RaycastHit2D[] Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
		{
			var half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2;
			var dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in InMask(layerMask))
			{
				Vector2 min = c.Min - half, max = c.Max + half;
				float enter = 0, exit = dir == Vector2.zero ? 0 : distance;
				if (!Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit)) continue;
				hits.Add(new RaycastHit2D { collider = c, distance = enter, point = origin + dir * enter });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) (t1, t2) = (t2, t1);
			enter = Math.Max(enter, t1);
			exit = Math.Min(exit, t2);
			return enter <= exit;
		}
	}
}
