/*
 * When a Player-tagged object enters this trigger, each object in target is set active or inactive
 * to match on.
 */
using UnityEngine;

public class EnableZone : MonoBehaviour {

	public GameObject[] target;
	public bool on;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			foreach (GameObject go in target) {
				go.SetActive(on);
			}
		}
	}
}
