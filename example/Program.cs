using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the scene MainMenu, then reads one command a line from standard input, feeds it to
/// the engine stand-in, and prints what the screen would show. Ends when the input ends or the game quits.
/// </summary>
public static class Program {
	
	public static void Main() {
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Engine.loader = Scenes.Load;
		Engine.Load("MainMenu");
		Console.WriteLine(Status());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] a = line.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#"))
				continue;
			try {
				Command(a);
				Console.WriteLine(Status());
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine("? " + line + ": " + e.Message);
			}
		}
	}
	
	static void Command(string[] a) {
		switch (a[0]) {
			case "wait": Engine.Run(F(a[1])); break;
			case "press": Engine.Press(a[1]); break;
			case "release": Engine.Release(a[1]); break;
			case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
			case "mouse": Engine.Mouse(F(a[1]), F(a[2])); break;
			case "down": Engine.Click(true); break;
			case "up": Engine.Click(false); break;
			case "touch": Engine.Touch(int.Parse(a[1]), F(a[2]), F(a[3])); break;
			case "drag": Engine.Drag(int.Parse(a[1]), F(a[2]), F(a[3])); break;
			case "lift": Engine.Lift(int.Parse(a[1])); break;
			case "tilt": Engine.Tilt(new Vector3(F(a[1]), F(a[2]), F(a[3]))); break;
			case "load": Engine.Load(a[1]); break;
			default: throw new ArgumentException("unknown command");
		}
	}
	
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	
	/// <summary>The time and level; in a level the player's position, velocity, move state and grounded; in the menu the rig's position; then the overlay's alpha.</summary>
	public static string Status() {
		string s = string.Format("t={0:F2} {1}", Time.time, Application.loadedLevelName);
		GameObject player = GameObject.Find("Player");
		GameObject rig = GameObject.Find("MainMenu");
		GameObject overlay = null;
		if (player) {
			TouchInput input = player.GetComponent<TouchInput>();
			s += string.Format(" pos={0} vel={1} state={2} grounded={3}", player.transform.position, player.GetComponent<Rigidbody>().velocity, input.state, input.grounded);
			overlay = GameObject.Find("Overlay");
		}
		else if (rig) {
			s += " rig=" + rig.transform.position;
			overlay = rig.transform.FindChild("Overlay").gameObject;
		}
		if (overlay)
			s += string.Format(" overlay={0:F2}", overlay.GetComponent<GUITexture>().color.a);
		return s;
	}
}
