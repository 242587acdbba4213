/*
 * When a collider tagged Player enters the trigger, moves it to the target's position and calls
 * PlayerRespawn.Teleport with screenColor; if disableControl is set, it first switches TouchInput
 * to lookAround.
 */
using UnityEngine;

public class TeleportZone : MonoBehaviour {
	
	public Transform target;
	public bool disableControl;
	public Color screenColor = Color.black;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			print (gameObject.name);
			if (disableControl) {
				c.GetComponent <TouchInput> ().state = TouchInput.MoveState.lookAround;
			}
			c.transform.position = target.position;
            c.GetComponent<PlayerRespawn>().Teleport(screenColor);
		}
	} 
}
