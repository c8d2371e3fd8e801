// Stand-in for the Unity engine's physics, plainly: each Collider is an axis-aligned box around its
// transform, sized by the scene. Queries find the nearest box; each frame, boxes that start or stop
// overlapping send the trigger and collision messages, and emitting particles send
// OnParticleCollision to what they meet. No vehicle dynamics: the body and wheel values are kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm, radius = 0.5f, suspensionDistance = 0.3f;
		public Vector3 center;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission;
		public int particleCount;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude);

		/// <summary>The nearest box the ray enters within maxDistance; a box it starts in is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (var c in Boxes())
			{
				Vector3 min = c.transform.position - c.size / 2, max = c.transform.position + c.size / 2;
				float near = float.MinValue, far = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-6f)
					{
						if (origin[i] < min[i] || origin[i] > max[i]) far = float.MinValue;
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near > 0 && near <= far && near <= maxDistance && near < best)
				{
					best = near;
					hitInfo = new RaycastHit { point = origin + d * near, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		static List<Collider> Boxes() => Engine.components.OfType<Collider>()
			.Where(c => !c.destroyed && c.gameObject.activeInHierarchy && c.size.x * c.size.y * c.size.z > 0).ToList();

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 gap = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
			return Mathf.Abs(gap.x) < reach.x && Mathf.Abs(gap.y) < reach.y && Mathf.Abs(gap.z) < reach.z;
		}

		internal static void Step()
		{
			var boxes = Boxes();
			touching.RemoveWhere(p => !boxes.Contains(p.Item1) || !boxes.Contains(p.Item2));
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Collider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == rb) continue;	// two static boxes, or parts of one body
					bool overlap = Overlap(a, b);
					if (overlap == touching.Contains((a, b))) continue;
					if (overlap) touching.Add((a, b)); else touching.Remove((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
						a.gameObject.SendMessage(message, b);
						b.gameObject.SendMessage(message, a);
					}
					else if (overlap)
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = rb != null ? rb.gameObject : b.gameObject });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = ra != null ? ra.gameObject : a.gameObject });
					}
				}
			foreach (var e in Engine.components.OfType<ParticleEmitter>().ToList())
				if (e.emit && !e.destroyed && e.gameObject.activeInHierarchy && Raycast(e.transform.position, e.transform.forward, out var hit, 20))
					hit.collider.gameObject.SendMessage("OnParticleCollision", e.gameObject);
		}
	}
}
