// A stand-in for the Unity 4 engine: the frame loop, the physics step, and the few members the host and tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>What the engine does each frame, and what the host sets and reads: input, screen, the scene loader, drawn lines, errors.</summary>
	public static class Engine {
		/// <summary>
		/// Each frame adds this fixed step, scaled by Time.timeScale, to Time.time, where Unity's
		/// frame time varies with the real frame rate.
		/// </summary>
		public const float frameTime = 1 / 60f;
		/// <summary>Builds the named scene in code; called when a level loads.</summary>
		public static Action<string> loader;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>This frame's Debug.DrawLine lines, start and end.</summary>
		public static List<Vector3[]> lines = new List<Vector3[]>();
		/// <summary>Exceptions the scripts threw; the engine logs them and goes on, as the real one does.</summary>
		public static List<Exception> errors = new List<Exception>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static HashSet<Object> doomed = new HashSet<Object>();
		internal static string levelToLoad;
		static int frame;
		static List<KeyValuePair<string, Action>> pending = new List<KeyValuePair<string, Action>>();
		static List<Finger> fingers = new List<Finger>();
		static HashSet<Tuple<Collider, Collider, bool>> contacts = new HashSet<Tuple<Collider, Collider, bool>>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		class Finger {
			public int id;
			public Vector2 position, last;
			public bool began, moved, ended;
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wake;
			public int frame;
			public bool Step() {
				bool more = false;
				Guard(() => more = body.MoveNext());
				// Only WaitForSeconds delays a routine here; any other yielded value, a nested
				// coroutine included, resumes it on the next frame, whereas Unity waits for a
				// yielded coroutine to finish.
				WaitForSeconds wait = more ? body.Current as WaitForSeconds : null;
				wake = Time.time + (wait != null ? wait.seconds : 0);
				frame = Engine.frame;
				return more;
			}
		}

		public static void Reset() {
			objects.Clear(); routines.Clear(); doomed.Clear(); contacts.Clear(); pending.Clear(); fingers.Clear();
			lines.Clear(); errors.Clear();
			Input.held.Clear(); Input.wasHeld.Clear(); Input.keys.Clear(); Input.axes.Clear();
			Input.fingers = new Touch[0];
			Input.mouse = Input.wasMouse = false;
			Input.mousePosition = Input.acceleration = Vector3.zero;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			SetScreen(720, 1280);
			Application.loadedLevelName = "";
			levelToLoad = null;
			quit = false;
		}

		/// <summary>Takes the object and its children out of the scene, to serve as a prefab asset for Instantiate.</summary>
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		//---INPUT: applied in order at the next frame, one change a frame for each finger, button, key or the mouse---//
		public static void Touch(int finger, float x, float y) {
			Queue("f" + finger, () => fingers.Add(new Finger { id = finger, position = new Vector2(x, y), last = new Vector2(x, y), began = true }));
		}
		public static void Drag(int finger, float x, float y) {
			Queue("f" + finger, () => { foreach (Finger f in fingers.Where(f => f.id == finger)) { f.position = new Vector2(x, y); f.moved = true; } });
		}
		public static void Lift(int finger) {
			Queue("f" + finger, () => { foreach (Finger f in fingers.Where(f => f.id == finger)) f.ended = true; });
		}
		public static void Press(string button) { Queue("b" + button, () => Input.held.Add(button)); }
		public static void Release(string button) { Queue("b" + button, () => Input.held.Remove(button)); }
		public static void Mouse(float x, float y) { Queue("m", () => Input.mousePosition = new Vector3(x, y, 0)); }
		public static void Click(bool down) { Queue("m", () => Input.mouse = down); }
		public static void Key(KeyCode key) { Queue("k" + key, () => Input.keys.Add(key)); }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		static void Queue(string device, Action change) { pending.Add(new KeyValuePair<string, Action>(device, change)); }

		/// <summary>Runs frames for the given seconds of frame time.</summary>
		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / frameTime); i > 0 && !quit; i--)
				Frame();
		}

		/// <summary>Input, Start, FixedUpdate and physics, Update, coroutines, then destroys and level loads.</summary>
		public static void Frame() {
			frame++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			lines.Clear();
			ReadInput();
			// Only enabled GUITextures under the mouse get OnMouseDown here; Unity also sends it
			// to an object whose collider is clicked.
			if (Input.GetMouseButtonDown(0))
				foreach (GUITexture g in All<GUITexture>().Where(g => g.enabled && g.HitTest(Input.mousePosition)).ToList())
					Send(g.gameObject, "OnMouseDown", null);
			List<MonoBehaviour> scripts = All<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in scripts.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start", null);
			}
			// FixedUpdate runs once per frame with the whole frame's deltaTime, not at Unity's
			// separate fixed timestep, and it does not run at all while timeScale is zero.
			if (Time.deltaTime > 0) {
				foreach (MonoBehaviour b in scripts.Where(b => b && b.enabled))
					Call(b, "FixedUpdate", null);
				Step(Time.deltaTime);
			}
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.enabled && b.started).ToList())
				if (b && b.enabled)
					Call(b, "Update", null);
			foreach (Routine r in routines.ToList())
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (routines.Contains(r) && r.frame < frame && Time.time >= r.wake && !r.Step())
					routines.Remove(r);
			foreach (Object o in doomed.ToList())
				Kill(o);
			doomed.Clear();
			if (levelToLoad != null)
				Load(levelToLoad);
		}

		/// <summary>Every object not kept by DontDestroyOnLoad goes, then the loader builds the level.</summary>
		public static void Load(string level) {
			levelToLoad = null;
			foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList())
				Kill(go);
			contacts.Clear();
			Application.loadedLevelName = level;
			if (loader != null)
				loader(level);
		}

		static void ReadInput() {
			Input.wasHeld = new HashSet<string>(Input.held);
			Input.wasMouse = Input.mouse;
			Input.keys.Clear();
			fingers.RemoveAll(f => f.ended);
			foreach (Finger f in fingers) {
				f.last = f.position;
				f.began = f.moved = false;
			}
			HashSet<string> used = new HashSet<string>();
			int n = 0;
			while (n < pending.Count && used.Add(pending[n].Key))
				pending[n++].Value();
			pending.RemoveRange(0, n);
			// TouchPhase.Canceled never occurs here, and an ended finger reports Ended for one
			// frame before it is dropped.
			Input.fingers = fingers.Select(f => new Touch {
				fingerId = f.id, position = f.position, deltaPosition = f.position - f.last,
				phase = f.began ? TouchPhase.Began : f.ended ? TouchPhase.Ended : f.moved ? TouchPhase.Moved : TouchPhase.Stationary
			}).ToArray();
		}

		internal static IEnumerable<T> All<T>() where T : Component {
			return objects.ToList().Where(go => go && go.activeInHierarchy).SelectMany(go => go.components.OfType<T>().ToList()).Where(c => c);
		}

		internal static IEnumerable<Collider> Colliders() { return All<Collider>().Where(c => c.enabled); }

		static void Kill(Object o) {
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToList())
					Kill(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				go.transform.SetParent(null);
				objects.Remove(go);
			}
			else if (o is Component)
				((Component)o).gameObject.components.Remove((Component)o);
			o.destroyed = true;
		}

		//---MESSAGES---//
		static void Send(GameObject go, string message, object arg) {
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (b && go)
					Call(b, message, arg);
		}

		/// <summary>Calls the message by name on the most derived class that declares it, public or not.</summary>
		static void Call(MonoBehaviour b, string message, object arg) {
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m)) {
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message);
				messages[key] = m;
			}
			if (m == null)
				return;
			object result = null;
			Guard(() => result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }));
			if (result is IEnumerator)
				b.StartCoroutine((IEnumerator)result);
		}

		static void Guard(Action action) {
			try {
				action();
			}
			catch (Exception e) {
				if (e is TargetInvocationException)
					e = e.InnerException;
				errors.Add(e);
				Debug.Log(e);
			}
		}

		//---PHYSICS---//
		/// <summary>Gravity and velocity move the rigidbodies, solid boxes push them out, and contacts that start, go on or end send their messages.</summary>
		static void Step(float dt) {
			List<Collider> colliders = Colliders().ToList();
			// Bodies move unless their constraints are FreezeAll; mass, drag and physic materials
			// play no part in this step.
			foreach (Rigidbody body in All<Rigidbody>().Where(r => r.constraints != RigidbodyConstraints.FreezeAll)) {
				if (body.useGravity)
					body.velocity.y -= 9.81f * dt;
				body.transform.position += body.velocity * dt;
				Collider own = body.collider;
				if (!own || !own.enabled || own.isTrigger)
					continue;
				foreach (Collider other in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject)) {
					Vector3 overlap, side;
					if (!Overlap(own, other, out overlap, out side) || Math.Min(overlap.x, Math.Min(overlap.y, overlap.z)) <= 0)
						continue;
					// Colliders act as axis-aligned boxes, pushed out along the axis of least
					// overlap with no bounce or friction; for example, overlaps of 0.3, 0.05 and
					// 0.6 push along y by 0.05, toward the side that the body's centre lies on.
					int axis = overlap.x < overlap.y && overlap.x < overlap.z ? 0 : overlap.y < overlap.z ? 1 : 2;
					Vector3 push = Vector3.zero;
					Physics.Set(ref push, axis, Physics.Get(side, axis) * Physics.Get(overlap, axis));
					body.transform.position += push;
					if (Physics.Get(body.velocity, axis) * Physics.Get(side, axis) < 0)
						Physics.Set(ref body.velocity, axis, 0);
				}
			}
			HashSet<Tuple<Collider, Collider, bool>> now = new HashSet<Tuple<Collider, Collider, bool>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 overlap, side;
					if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && Overlap(a, b, out overlap, out side))
						now.Add(a.id < b.id ? Tuple.Create(a, b, a.isTrigger || b.isTrigger) : Tuple.Create(b, a, a.isTrigger || b.isTrigger));
				}
			foreach (var pair in now)
				Contact(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in contacts.Where(p => !now.Contains(p)))
				Contact(pair, "Exit");
			contacts = now;
		}

		/// <summary>Whether the boxes overlap or touch; overlap is the depth on each axis, side the way a would leave b.</summary>
		static bool Overlap(Collider a, Collider b, out Vector3 overlap, out Vector3 side) {
			Vector3 minA, maxA, minB, maxB;
			a.Bounds(out minA, out maxA);
			b.Bounds(out minB, out maxB);
			overlap = new Vector3(Math.Min(maxA.x, maxB.x) - Math.Max(minA.x, minB.x), Math.Min(maxA.y, maxB.y) - Math.Max(minA.y, minB.y), Math.Min(maxA.z, maxB.z) - Math.Max(minA.z, minB.z));
			Vector3 d = (minA + maxA) - (minB + maxB);
			side = new Vector3(d.x < 0 ? -1 : 1, d.y < 0 ? -1 : 1, d.z < 0 ? -1 : 1);
			return overlap.x > -1e-3f && overlap.y > -1e-3f && overlap.z > -1e-3f;
		}

		static void Contact(Tuple<Collider, Collider, bool> pair, string phase) {
			Collider a = pair.Item1, b = pair.Item2;
			if (!a || !b)
				return;
			string message = (pair.Item3 ? "OnTrigger" : "OnCollision") + phase;
			Send(a.gameObject, message, pair.Item3 ? (object)b : new Collision { collider = b });
			Send(b.gameObject, message, pair.Item3 ? (object)a : new Collision { collider = a });
		}
	}
}
