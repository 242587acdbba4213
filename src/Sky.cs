using UnityEngine;

public class Sky : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Copied only once at start, so later sky changes made by Sun do not reach this backdrop.
		renderer.material.color = Camera.main.backgroundColor;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
