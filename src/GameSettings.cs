/*
 * Keeps this component across scene loads and stores each frame's delta time.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour {
	
	private float dtime;
	public GUIText text;

	void Start () {
		DontDestroyOnLoad(this);
	}
	
	void Update () {
		dtime = Time.deltaTime;
	}
}
