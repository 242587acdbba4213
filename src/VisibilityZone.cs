/*
 * When the player enters, sets every listed renderer, and its collider if colliderToo, to visible,
 * and enables or disables each spawner to match.
 */
using UnityEngine;

public class VisibilityZone : MonoBehaviour {
	
	public bool visible = false;
	public bool colliderToo = false;
	
	public Transform[] objects;
	public BuildBackground1[] spawners;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(c.tag=="Player"){
			foreach(Transform t in objects){
				t.renderer.enabled = visible;
				if(colliderToo)
					t.collider.enabled = visible;
			}
			foreach(BuildBackground1 t in spawners){
				t.enabled = visible;
			}
		}
	}
}
