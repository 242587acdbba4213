/*
 * When the player enters, starts the named guide clip, or calls EndClip if clipName is empty.
 */
using UnityEngine;

public class TutorialZone : MonoBehaviour {
	
	public Guide guide;
	public string clipName;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(c.tag=="Player"){
			if(clipName!=string.Empty)
				guide.StartClip(clipName);
			else
				guide.EndClip();
		}
	}
}
