/*
 * A Player-tagged object entering this trigger disables the trigger, so it fires once. It then
 * puts the player in look-around mode, hides both arm cubes and the listed GUI textures, and swaps
 * in mat. Credits roll after five seconds.
 */
using UnityEngine;
using System.Collections;

public class FinalCutscene : MonoBehaviour {
	
	public bool triggered;
	
	private GameObject player;
	public PhysicMaterial mat;
	public EndCredits credits;
	public GUITexture[] gui;
	
	void Start () {
		player = GameObject.Find("Player");
	}
	
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			this.collider.enabled = false;
			StartScene();
		}
	}
	
	private void StartScene() {
		player.GetComponent<TouchInput>().state = TouchInput.MoveState.lookAround;
		// Needs the child path Arms/LeftArm/Cube (and RightArm) under the player.
		player.transform.FindChild("Arms").FindChild("LeftArm").FindChild("Cube").renderer.enabled = false;
		player.transform.FindChild("Arms").FindChild("RightArm").FindChild("Cube").renderer.enabled = false;
		player.collider.material = mat;
		Camera.main.GetComponent<CamMove>().lookAroundMode = true;
		foreach (GUITexture g in gui) {
			g.enabled = false;
		}
		
		StartCoroutine(WaitToRollCredits());
	}
	
	private IEnumerator WaitToRollCredits() {
		yield return new WaitForSeconds(5);
		credits.RollCredits();
	}
}
