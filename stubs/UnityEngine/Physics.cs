// Stand-in for the Unity engine (UnityEngine): box colliders, ray casts and simple rigid bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class PhysicMaterial : Object {
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>Does the ray hit this collider; distance along the ray. A ray starting inside misses.</summary>
		public virtual bool IntersectRay(Ray ray, out float distance) { distance = 0; return false; }
	}

	/// <summary>A box of the given size around center, in the object's local space (its world pose and lossy scale).</summary>
	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override bool IntersectRay(Ray ray, out float distance) {
			distance = 0;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float ci = i == 0 ? center.x : i == 1 ? center.y : center.z;
				float hi = Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z) * 0.5f;
				if (Math.Abs(di) < 1e-9f) {
					if (!(Math.Abs(oi - ci) <= hi)) return false;
					continue;
				}
				float t1 = (ci - hi - oi) / di, t2 = (ci + hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
			}
			if (!(tmin <= tmax) || tmin < 0) return false;
			distance = tmin;
			return true;
		}
	}

	public class Collider2D : Behaviour {
		public virtual bool IntersectRay(Ray ray, out float distance) { distance = 0; return false; }
	}

	/// <summary>A flat box (zero thickness) in the object's local xy plane.</summary>
	public sealed class BoxCollider2D : Collider2D {
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = Vector2.one;

		public override bool IntersectRay(Ray ray, out float distance) {
			distance = 0;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			if (!(Math.Abs(d.z) > 1e-9f)) return false;
			float t = -o.z / d.z;
			if (!(t >= 0)) return false;
			Vector3 p = o + d * t;
			if (!(Math.Abs(p.x - offset.x) <= Math.Abs(size.x) * 0.5f && Math.Abs(p.y - offset.y) <= Math.Abs(size.y) * 0.5f)) return false;
			distance = t;
			return true;
		}
	}

	public struct RaycastHit {
		internal Vector3 hitPoint;
		internal float hitDistance;
		internal Collider hitCollider;

		public Vector3 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;

		/// <summary>Enabled 3D colliders on active objects whose layer is in the mask, nearest first;
		/// fills at most results.Length and returns the count.</summary>
		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.colliders) {
				if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (c.IntersectRay(ray, out d) && d <= maxDistance) {
					hits.Add(new RaycastHit { hitPoint = ray.GetPoint(d), hitDistance = d, hitCollider = c });
				}
			}
			hits.Sort((a, b) => a.hitDistance.CompareTo(b.hitDistance));
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = hits[i];
			return n;
		}
	}

	/// <summary>Moves by its velocity in 0.02 s steps, falls under gravity, rests on the ground plane y = 0.</summary>
	public class Rigidbody : Component {
		bool kinematic;
		Vector3 linearVelocity;

		/// <summary>A kinematic body keeps no velocity: becoming kinematic stops it.</summary>
		public bool isKinematic {
			get { return kinematic; }
			set { kinematic = value; if (value) linearVelocity = Vector3.zero; }
		}
		public bool useGravity { get; set; } = true;
		/// <summary>Setting the velocity of a kinematic body is ignored, as the engine does.</summary>
		public Vector3 velocity {
			get { return linearVelocity; }
			set { if (!kinematic) linearVelocity = value; }
		}
		public float mass { get; set; } = 1f;
		public float drag { get; set; }

		/// <summary>A force over one physics step: velocity += force / mass * 0.02. No effect when kinematic.</summary>
		public void AddForce(Vector3 force) {
			if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
		}
		public void WakeUp() { }

		internal static void SubStep(float h) {
			foreach (Rigidbody rb in Engine.bodies.ToArray()) {
				if (rb.destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				Vector3 v = rb.velocity;
				if (rb.useGravity) v.y -= 9.81f * h;
				if (rb.drag > 0) v *= Math.Max(0f, 1f - rb.drag * h);
				if (v == Vector3.zero) { rb.velocity = Vector3.zero; continue; }
				Vector3 from = rb.transform.position, p = from + v * h;
				if (p.y < 0) {
					p.y = 0;
					if (v.y < 0) v.y = 0;
					v.x *= 0.8f;
					v.z *= 0.8f;
					if (v.sqrMagnitude < 1e-4f) v = Vector3.zero;
				}
				rb.velocity = v;
				if (p != from) rb.transform.position = p;
			}
		}
	}
}
