using UnityEngine;

public class Fade : MonoBehaviour {

	public Color startColor, endColor;
	public float u;
	public GUITexture screenOverlay;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Color.Lerp clamps u to the range 0 to 1, so values outside it hold the start or end
		// colour.
		screenOverlay.color = Color.Lerp(startColor, endColor, u);
	}
}
