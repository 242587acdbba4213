// A stand-in for the Unity 4 engine: objects, components, transforms and the behaviours' calls into the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		/// <summary>The object or component goes at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj)
				Engine.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		/// <summary>Copies the object, its children and its components with their field values; references into the copied tree point at the copies.</summary>
		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			// The copy's local scale is set to the source's world scale, so a source under a
			// scaled parent keeps its size. Unity gives the clone the source's localScale instead.
			// For example, with a parent scaled 2 and a source localScale of 1, the copy here gets
			// localScale 2.
			copy.transform.localScale = source.transform.lossyScale;
			return original is GameObject ? copy : (Object)map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""));
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = copy.Add(c.GetType());
			foreach (Transform child in source.transform.children.ToArray())
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0)
						continue;
					// A value that is an object in the copied tree is pointed at its copy, and an
					// array is cloned one level deep. Any other reference, such as a List or an
					// instance of a serializable class, stays shared with the source, whereas
					// Unity gives the clone its own copy. Private fields are copied here unless
					// marked NonSerialized; Unity leaves unserialized private fields at their
					// initial values.
					object v = f.GetValue(from);
					object mapped;
					if (v != null && map.TryGetValue(v, out mapped))
						v = mapped;
					else if (v is Array)
						v = ((Array)v).Clone();
					f.SetValue(to, v);
				}
		}
	}

	public enum PrimitiveType { Cube }
	public enum Space { World, Self }

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		[NonSerialized] internal bool activeSelf = true, kept;
		[NonSerialized] internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { activeSelf = value; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>A cube one unit wide, with a BoxCollider and a Renderer.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type) {
			GameObject cube = new GameObject(type.ToString());
			cube.AddComponent<BoxCollider>();
			cube.AddComponent<Renderer>();
			return cube;
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) {
			// The name is compared whole, so a name containing '/' is not read as a path through
			// the hierarchy as Unity's Find reads it.
			foreach (GameObject go in Engine.objects)
				if (go && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>As the engine's serializer does, a script's public strings start empty and its public arrays with no items.</summary>
		internal Component Add(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is MonoBehaviour)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(c) == null && f.FieldType == typeof(string))
						f.SetValue(c, "");
					else if (f.GetValue(c) == null && f.FieldType.IsArray)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T && c)
					return (T)c;
			return null;
		}
	}

	public class Component : Object {
		[field: NonSerialized] public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		[NonSerialized] internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { Debug.Log(message); }

		/// <summary>Runs the routine to its first yield now; the frame loop resumes it after Update.</summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, body = routine };
			if (r.Step())
				Engine.routines.Add(r);
		}

		/// <summary>Starts the iterator method of that name on this behaviour.</summary>
		public void StartCoroutine(string methodName) {
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
		}

		/// <summary>Stops this behaviour's routines made by the iterator method of that name.</summary>
		public void StopCoroutine(string methodName) {
			Engine.routines.RemoveAll(r => r.owner == this && r.body.GetType().Name.StartsWith("<" + methodName + ">"));
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position, rotation and scale relative to the parent; setting the parent keeps the world pose.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParent(value);
				position = pos;
				rotation = rot;
				localScale = value == null ? scale : new Vector3(scale.x / value.lossyScale.x, scale.y / value.lossyScale.y, scale.z / value.lossyScale.z);
			}
		}
		internal void SetParent(Transform value) {
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
			Quaternion q = Quaternion.Euler(eulers);
			rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
		}
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point) {
			if (point != position)
				rotation = Quaternion.LookRotation(point - position, Vector3.up);
		}

		/// <summary>A direct child by name.</summary>
		public Transform FindChild(string name) {
			// Only direct children are searched, and a name containing '/' is compared whole.
			// Unity's Find and FindChild follow such a name as a path down the hierarchy.
			foreach (Transform child in children)
				if (child.gameObject.name == name && child)
					return child;
			return null;
		}
	}
}
