/*
 * Interactable hook that lights its display objects with onMat when SetProximity turns it on, and
 * on a touch, click or Interact press hands itself to the player's TouchInput.ReachForHookSwing.
 * Use marks it used, showing usedMat and blocking re-arming until Use(false).
 */
using UnityEngine;

public class CeilingHook : Interactable {
	
	public Vector3[] camEnd;
	public Vector3[] end;
	public float[] time;
	
	public Transform[] displayObj;
	public Material onMat;
	public Material usedMat;
	Material offMat;
	
	public Transform fulcrum;
	public Transform handhold;
	public Transform waypoint;
	public int turn; //1 right, -1 left
	
	TouchInput player;
	
	public Vector3 jumpForce;
	bool used;
	
	void Start () {
		// The first display object's current material becomes the off look, so displayObj needs at
		// least one entry.
		offMat = displayObj[0].renderer.material;
		player = GameObject.Find("Player").GetComponent<TouchInput>();
		if (handhold == null) {
			handhold = fulcrum;
		}
	}
	
	void Update () {
		if (active) {
			if (Input.touchCount > 0 || Input.GetButtonDown("Interact") || Input.GetMouseButtonDown(0)) {
				// Cleared before Activate so a single press triggers only once.
				active = false;
				Activate();
			}
		}
	}
	
	public override void Activate() {
		player.ReachForHookSwing(this);
	}
	
	public override void SetProximity(bool on) {
		if (on && !used) {
			active = true;
			for (int i=0; i<displayObj.Length; i++) {
				displayObj[i].renderer.material = onMat;
			}
		}
		else if (!on) {
			active = false;
			for (int i=0; i<displayObj.Length; i++) {
				displayObj[i].renderer.material = offMat;
			}
		}
	}
	
	public void Use(bool on) {
		used = on;
		for (int i=0; i<displayObj.Length; i++) {
			if (on) {
				displayObj[i].renderer.material = usedMat;
			}
			else {
				displayObj[i].renderer.material = offMat;
			}
		}
	}
}
