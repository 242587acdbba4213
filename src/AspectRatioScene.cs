/*
 * Shows the camera aspect minus 0.5625 to two decimals, and loads MainMenu on a key press while
 * the left mouse button is not held and the right was not just pressed.
 */
using UnityEngine;

public class AspectRatioScene : MonoBehaviour {
	
	public TextMesh textbox;
	
	void Start () {
	
	}
	
	void Update () {
		float ratio = Camera.main.aspect - 0.5625f;
		
		textbox.text = ratio.ToString("F2");
		
		if (Input.anyKeyDown && !Input.GetMouseButton(0) && !Input.GetMouseButtonDown(1)) {
			Application.LoadLevel("MainMenu");
		}
	}
}
