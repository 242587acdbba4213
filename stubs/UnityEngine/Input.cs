// A stand-in for the Unity 4 engine: input, screen, time, levels and the log, as the host feeds and reads them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only these four keys exist here, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode { None, Escape, Space, Return }
	public enum ScreenOrientation { Unknown, Portrait }

	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>This frame's input, made by the frame loop from what the host holds.</summary>
	public static class Input {
		internal static Touch[] fingers = new Touch[0];
		internal static HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouse, wasMouse;

		public static Touch[] touches { get { return (Touch[])fingers.Clone(); } }
		public static int touchCount { get { return fingers.Length; } }
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !wasHeld.Contains(name); }
		public static bool GetButtonUp(string name) { return !held.Contains(name) && wasHeld.Contains(name); }
		/// <summary>
		/// Only button 0, the left button, is tracked; other buttons always read false, unlike in
		/// Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !wasMouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && wasMouse; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool anyKeyDown { get { return keys.Count > 0 || GetMouseButtonDown(0) || !held.IsSubsetOf(wasHeld); } }
		/// <summary>
		/// An axis that the host never set reads 0 here, where Unity throws ArgumentException for
		/// an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		/// <summary>At the end of the frame every object not kept goes and the host builds the level.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { Engine.lines.Add(new[] { start, end }); }
	}
}
