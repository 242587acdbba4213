/*
 * Hides this object's renderer at start, leaving the object active.
 */
using UnityEngine;

public class InvisibleOnLoad : MonoBehaviour {

	void Start () {
		renderer.enabled = false;
	}
	
	void Update () {
	}
}
