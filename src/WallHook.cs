/*
 * Marks a climbing hook near the player and hands grabs to Climb. Coming near highlights the hook
 * and registers it as Climb.nearHook unless it is used; Use shows usedMat while in use and
 * restores the original material afterward. Activate grabs only while active, passing top.
 */
using UnityEngine;

public class WallHook : Interactable {

	GameObject player;
	public GameObject displayObject;
	public Material onMat;
	public Material usedMat;
	Material offMat;
	public bool top;
	
	public Transform[] endClimbPoints;
	public float[] endClimbTime;
	
	public Transform handhold;
	bool used = false;
	
	

	
	void Start () {
		player = GameObject.Find ("Player");
		offMat = displayObject.renderer.material;
	}
	
	void Update () {

	}
	
	public override void Activate(){
		if(active){
			player.GetComponent<Climb>().GrabWallHook(top);
		}
	}
	
	public override void SetProximity(bool on){
		// A used hook ignores proximity turning on, but leaving still resets the material to
		// offMat.
		if(on && !used){
			active = true;
			displayObject.renderer.material = onMat;
			player.GetComponent<Climb>().nearHook = this;
		}
		else if(!on){
			active = false;
			displayObject.renderer.material = offMat;
		}
			
	}
	public void Use(bool on){
		used = on;
		if(on){
			displayObject.renderer.material = usedMat;
		}
		else{
			displayObject.renderer.material = offMat;
		}
	}
}
