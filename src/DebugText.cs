/*
 * Shows the main camera's aspect ratio in this object's GUIText every frame.
 */
using UnityEngine;

public class DebugText : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		GetComponent<GUIText>().text = Camera.main.aspect.ToString();
	}
}
