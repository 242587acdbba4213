/*
 * Spawns a random count of thin box buildings at Start, spaced along z between leftBound and
 * rightBound at depth xDepth, each with random width, height and tilt, and parents them under this
 * object.
 */
using UnityEngine;

public class BuildBackground : MonoBehaviour {
	
	public float zRangeMin;
	public float zRangeMax;
	public float groundY;
	public float xDepth;
	public float leftBound;
	public float rightBound;
	public float minHeight;
	public float maxHeight;
	public float minWidth;
	public float maxWidth;
	public float rotationRange;
	public int minBuilds;
	public int maxBuilds;
	public Material buildMat;
	public bool grass;
	public string buildName;
	
	// Use this for initialization
	void Start () {
		Build ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Build() {
		// The integer Random.Range excludes its maximum, so adding 1 lets maxBuilds itself be
		// chosen.
		int amount = Random.Range(minBuilds,maxBuilds+1);
		for (int i = 0; i < amount; i++) {
			GameObject build = new GameObject();
			GameObject buildObj = GameObject.CreatePrimitive(PrimitiveType.Cube);
			buildObj.transform.parent  = build.transform;
			// Raising the cube half a unit inside an empty parent puts the pivot at its base, so
			// scaling y grows it upward from groundY.
			buildObj.transform.localPosition = new Vector3(0, 0.5f, 0);
			Destroy(buildObj.GetComponent<BoxCollider>());
			buildObj.GetComponent<Renderer>().material = buildMat;
			
			float width = Random.Range(minWidth,maxWidth);
			float height = Random.Range(minHeight,maxHeight);
			build.transform.localScale = new Vector3(0.1f,height, width);
			
			float rotation = Random.Range(-rotationRange, rotationRange);
			build.transform.Rotate(Vector3.forward, rotation);
			
			float y = groundY;
			// Even slots plus jitter: with bounds 0 and 100, amount 4 and i 2, z is 50 plus a
			// value from the z range, then clamped to the bounds.
			float z = leftBound + (rightBound - leftBound)/amount*i + Random.Range(zRangeMin, zRangeMax);
			if (z < leftBound) {
				z = leftBound;
			}
			if (z > rightBound) {
				z = rightBound;
			}
			build.transform.position = new Vector3(xDepth, y, z);
			
			build.name = buildName + "_" + i;
			
			build.transform.parent = transform;
		}
	}
}
