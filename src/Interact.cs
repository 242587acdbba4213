/*
 * On each mouse press, it casts a ray from the main camera through the cursor. It activates the
 * hit object's Interactable only if the object is tagged Interactable and has a WallHook, and only
 * while this object's Climb has forgiveness off.
 */
using UnityEngine;

public class Interact : MonoBehaviour {

	public float speed;
	void Start () {
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			CheckRay(Input.mousePosition);
		}
	}
	
	void CheckRay(Vector3 screenPoint) {
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(r, out hit)) {
			if (hit.collider.tag == "Interactable" && hit.collider.gameObject.GetComponent<WallHook>() && GetComponent<Climb>().forgiveness == false) {
				hit.collider.gameObject.GetComponent<Interactable>().Activate();
			}
		}
	}
}
