// A stand-in for the Unity 4 engine: renderers, materials, GUI elements, the camera and sound, holding what a screen or speaker would show.
using System;

namespace UnityEngine {
	public class Material : Object {
		public string name;
		public Color color = new Color(1, 1, 1);
		public Material(string name = "Default-Diffuse") { this.name = name; }
		public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
	}

	public class Texture : Object {
		public string name;
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
		public string name;
		public float length;
	}

	public class Renderer : Behaviour {
		public Material sharedMaterial = new Material();
		public bool receiveShadows = true;
		bool ownMaterial;

		/// <summary>The first read gives this renderer its own copy; a material set here is used as it is.</summary>
		public Material material {
			get {
				if (!ownMaterial && sharedMaterial != null)
					sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = new Color(1, 1, 1);
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Color color = Color.gray;
		public Rect pixelInset;
		public Texture texture;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	/// <summary>Plays nothing aloud: it tracks what is playing, until Stop or the clip's length has passed, unless looping.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, panLevel = 1;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float playedAt;
		public void Play() { playing = clip != null; playedAt = Time.time; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing && (loop || Time.time - playedAt < clip.length); } }
	}

	public class Camera : Behaviour {
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
		public float fieldOfView = 60, nearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy)
						return c;
				}
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A ray through the pixel, starting on the near plane.</summary>
		public Ray ScreenPointToRay(Vector3 p) {
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * h * aspect, (p.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position + transform.rotation * local * nearClipPlane, transform.rotation * local);
		}
	}

	public static class StaticBatchingUtility {
		/// <summary>Batching is the renderer's work; nothing changes here.</summary>
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}
}
