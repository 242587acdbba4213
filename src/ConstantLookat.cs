/*
 * Turns this object every frame so it faces focus.
 */
using UnityEngine;

public class ConstantLookat : MonoBehaviour {
	
	public Transform focus;

	void Start () {
	
	}
	
	void Update () {
		transform.LookAt(focus);
	}
}
