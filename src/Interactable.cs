/*
 * Base with empty virtual methods: Interact calls Activate, InteractableEnableZone calls
 * SetProximity.
 */
using UnityEngine;

public class Interactable : MonoBehaviour {
	
	public bool active;
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void Activate() {
	
	}
	
	public virtual void SetProximity(bool on) {
		
	}
}
