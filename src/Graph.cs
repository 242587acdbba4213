/*
 * Draws a debug curve of Equate each frame for x from -1 to 1 in 2×samples segments, plus fixed
 * guide lines.
 */
using UnityEngine;

public class Graph : MonoBehaviour {
	
	public int samples;
	public float a, b, c, d;

	void Start () {
	
	}
	
	private bool done;
	void Update () {
		for (float i = -samples; i < samples; i++) {
			float j = i / samples;
			float k = Equate(j);
			float m = (i + 1) / samples;
			float n = Equate(m);
			Vector3 a = new Vector3(j, k, 0);
			Vector3 b = new Vector3(m, n, 0);
			Debug.DrawLine(a,b);
		}
		if (!done) {
			done = true;
		}
		Debug.DrawLine(Vector3.zero, Vector3.up);
		Debug.DrawLine(Vector3.zero, Vector3.right);
		Debug.DrawLine(new Vector3(.5f, 0, 0), new Vector3(.5f, 1, 0));
		Debug.DrawLine(Vector3.up, new Vector3(1,1,0));
		Debug.DrawLine(Vector3.right, new Vector3(1,1,0));
	}
	
	/// <summary>
	/// Signed cube root of (x + a) * b, scaled by c and offset by d. Pow takes the absolute value
	/// and the sign is restored afterwards. With a=0, b=8, c=1, d=0, x=-1 gives -2.
	/// </summary>
	private float Equate(float x) {
		float t = Mathf.Pow(Mathf.Abs(((x + a) * b)), (1f / 3f));
		if (x + a < 0)
			t = -t;
		t = t * c + d;
		return t;
	}
}
