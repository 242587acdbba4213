/*
 * Highlights a display object while the player is near: SetProximity sets active and swaps between
 * onMat and the material captured in Start.
 */
using UnityEngine;

public class SwingPole : Interactable {

	GameObject player;
	public bool active;
	public GameObject displayObject;
	public Material onMat;
	Material offMat;
	
	void Start () {
		player = GameObject.Find ("Player");
		// Keeps the starting material so SetProximity can restore it when the player leaves.
		offMat = displayObject.renderer.material;
	}
	
	void Update () {

	}
	
	public override void Activate(){
		if(active){
		}
	}
	
	public override void SetProximity(bool on){
		if(on){
			active = true;
			displayObject.renderer.material = onMat;
		}
		else{
			active = false;
			displayObject.renderer.material = offMat;
		}
			
	}
	
}
