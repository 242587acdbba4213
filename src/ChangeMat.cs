/*
 * Gives this object's renderer the mat material once at Start.
 */
using UnityEngine;

public class ChangeMat : MonoBehaviour {
	
	public Material mat;
	
	void Start () {
		renderer.material = mat;
	}
	
	void Update () {
		
	}
}
