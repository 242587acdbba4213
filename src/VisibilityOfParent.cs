using UnityEngine;

public class VisibilityOfParent : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		// Shows and hides with the parent's renderer.
		renderer.enabled = transform.parent.renderer.enabled;
	}
}
