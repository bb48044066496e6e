// Stand-in for the Unity engine: a small physics step. Rigidbodies fall under gravity with drag; a moving
// sphere meets boxes and spheres: a trigger calls OnTriggerEnter on both sides, a solid one bounces the
// sphere off and calls OnCollisionEnter on both sides.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each step moves every awake, non-kinematic body and checks only a body's own SphereCollider
	/// against the other colliders, so boxes never move into anything. Only OnTriggerEnter and
	/// OnCollisionEnter are ever sent, never the Exit or Stay messages that Unity sends, and mass
	/// and angularDrag have no effect.
	/// </summary>
	public class Rigidbody : Component
	{
		Vector3 v;
		internal bool sleeping;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public void Sleep() { sleeping = true; v = Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
	}
	public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>
		/// Every solid contact bounces by this factor, while Unity's default physic material has
		/// zero bounciness.
		/// </summary>
		public static float Bounce = 0.6f;
		static List<Component> parts = new List<Component>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Register(Component c) { parts.Add(c); }
		internal static void Unregister(Component c) { parts.Remove(c); }
		static bool Live(Component c) { return c.gameObject.inScene && c.gameObject.activeSelf && !c.destroyed; }

		internal static void Step(float dt)
		{
			foreach (Component c in parts.ToArray())
			{
				var body = c as Rigidbody;
				if (body == null || !Live(body) || body.isKinematic || body.sleeping) continue;
				Vector3 v = body.velocity;
				if (body.useGravity) v += gravity * dt;
				v *= 1 / (1 + body.drag * dt);
				if (v == Vector3.zero) continue;
				body.velocity = v;
				body.transform.position += v * dt;
				var ball = body.GetComponent<SphereCollider>();
				if (ball != null && body.detectCollisions) Meet(body, ball);
			}
		}

		static void Meet(Rigidbody body, SphereCollider ball)
		{
			Vector3 c = ball.transform.TransformPoint(ball.center);
			float r = ball.radius * Mathf.Max(ball.transform.lossyScale.x, ball.transform.lossyScale.y);
			foreach (Component part in parts.ToArray())
			{
				var other = part as Collider;
				if (other == null || other.gameObject == ball.gameObject || !other.enabled || !Live(other)) continue;
				Vector3 closest;
				var box = other as BoxCollider;
				if (box != null)
				{
					Vector3 p = box.transform.InverseTransformPoint(c) - box.center, h = box.size * 0.5f;
					closest = box.transform.TransformPoint(box.center + new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z)));
				}
				else
				{
					var s = (SphereCollider)other;
					Vector3 sc = s.transform.TransformPoint(s.center);
					closest = sc + Vector3.ClampMagnitude(c - sc, s.radius * s.transform.lossyScale.x);
				}
				var pair = new KeyValuePair<Collider, Collider>(ball, other);
				if ((c - closest).magnitude > r) { touching.Remove(pair); continue; }
				bool entering = touching.Add(pair);
				if (ball.isTrigger || other.isTrigger)
				{
					if (!entering) continue;
					Send(other.gameObject, "OnTriggerEnter", ball);
					Send(ball.gameObject, "OnTriggerEnter", other);
					continue;
				}
				Vector3 n = (c - closest).normalized;
				if (n == Vector3.zero) n = Vector3.up;
				Vector3 v = body.velocity;
				float into = Vector3.Dot(v, n);
				if (into < 0) body.velocity = v - (1 + Bounce) * into * n;
				body.transform.position = closest + n * r;
				if (!entering) continue;
				Send(other.gameObject, "OnCollisionEnter", new Collision { collider = ball });
				Send(ball.gameObject, "OnCollisionEnter", new Collision { collider = other });
			}
		}

		static void Send(GameObject g, string method, object arg)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) ((MonoBehaviour)c).Call(method, arg);
		}
	}
}
