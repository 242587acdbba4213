// A stand-in for the Unity 4 engine: rigidbodies, box colliders, joints' values and raycasts.
using System;

namespace UnityEngine {
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }

	/// <summary>Falls with gravity and moves by its velocity each physics step, unless FreezeAll holds it.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// The velocity changes at once by force / mass times Time.deltaTime (for example 10 / 2 *
		/// 0.02 = 0.1), where Unity's default Force mode applies the force in the next physics
		/// step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
	}

	public class PhysicMaterial : Object {
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		public PhysicMaterial material;
		/// <summary>The world-space box that holds the collider.</summary>
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Bounds(out Vector3 min, out Vector3 max) {
			Vector3 c = transform.TransformPoint(center), half = Vector3.Scale(transform.lossyScale, size) / 2;
			Quaternion r = transform.rotation;
			Vector3 a = r * new Vector3(half.x, 0, 0), b = r * new Vector3(0, half.y, 0), d = r * new Vector3(0, 0, half.z);
			Vector3 e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(d.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(d.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(d.z));
			min = c - e;
			max = c + e;
		}
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct JointSpring {
		public float spring, damper;
	}

	public struct JointLimits {
		public float min, max;
	}

	/// <summary>Holds its values; the joint itself is not simulated.</summary>
	public class HingeJoint : Component {
		public Vector3 anchor, axis = Vector3.right;
		public bool useSpring, useLimits;
		public JointSpring spring;
		public JointLimits limits;
	}

	public struct LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }

		/// <summary>The nearest enabled collider on the ray, leaving out any the ray starts inside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in Engine.Colliders()) {
				Vector3 min, max;
				// A hit is tested against the world axis-aligned box holding each collider, so a
				// rotated box is hit wherever its bounds reach, where Unity tests the collider's
				// own shape.
				c.Bounds(out min, out max);
				float near = 0, far = float.MaxValue;
				int axis = -1;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++) {
					float o = Get(origin, i), v = Get(d, i), lo = Get(min, i), hi = Get(max, i);
					if (Math.Abs(v) < 1e-8f) {
						missed = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					far = Math.Min(far, t2);
					missed = near > far;
				}
				if (missed || axis < 0 || near >= hit.distance)
					continue;
				Vector3 normal = Vector3.zero;
				Set(ref normal, axis, Get(d, axis) > 0 ? -1 : 1);
				hit = new RaycastHit { distance = near, point = origin + d * near, normal = normal, collider = c };
			}
			return hit.collider != null;
		}

		internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		internal static void Set(ref Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; }
	}
}
