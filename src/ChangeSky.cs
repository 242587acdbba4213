using UnityEngine;

/// <summary>
/// Sets the main camera's clear colour when the player enters; nothing restores it on exit.
/// </summary>
public class ChangeSky : MonoBehaviour {
	
	public Color targetColor;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider c) {
		if (c.tag == "Player") {
			Camera.main.backgroundColor = targetColor;
		}
	}
}
