using UnityEngine;

public class VisibilityOfParent : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
