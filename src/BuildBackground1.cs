/*
 * Builds a random number of objects at Start, either prefab copies or base-pivoted cubes with a
 * random material, and gives each a random scale, rotation and position inside configured ranges,
 * optionally stepped evenly along an axis. The results are parented to this object or parentObj,
 * can pass parentObj on and start their own BuildBackground1 for nested builds, and can be
 * combined for static batching with this object as root.
 */
using UnityEngine;

public class BuildBackground1 : MonoBehaviour {
	
	public GameObject prefab;
	public Transform parentObj;
	GameObject[] builds;
	
	public int minBuilds;
	public int maxBuilds;
	public Vector3 positionRangeMin;
	public Vector3 positionRangeMax;
	public bool xStep;
	public bool yStep;
	public bool zStep;
	public Vector3 StepVarianceMin;
	public Vector3 StepVarianceMax;
	public Vector3 rotationVarianceMinus;
	public Vector3 rotationVariancePlus;
	public Vector3 scaleMin;
	public Vector3 scaleMax;
	public bool localPosition;
	public bool localRotation;
	public bool uniformScale;
	public bool useWorldScale;
	public bool sendParentForward;
	public bool combineAll = true;
	public bool recursiveBuild;
	public Material[] buildMat;
	public string buildName;
	
	// Use this for initialization
	void Start () {
		Build ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnValidate() {
	}
	
	Vector3 GetRandomVector3(Vector3 min, Vector3 max) {
		float x = Random.Range(min.x, max.x);
		float y = Random.Range(min.y, max.y);
		float z = Random.Range(min.z, max.z);
		Vector3 random = new Vector3(x,y,z);
		return random;
	}
	
	void Build() {
		int amount = Random.Range(minBuilds,maxBuilds+1);
		builds = new GameObject[amount];
		for (int i = 0; i < amount; i++) {
			GameObject build = new GameObject();
			
			if (prefab) {
				// With a prefab set, the empty object made above is discarded and replaced by the
				// copy.
				Destroy(build);
				build = Instantiate(prefab) as GameObject;
			}
			
			else {
				GameObject buildObj = GameObject.CreatePrimitive(PrimitiveType.Cube);
				buildObj.transform.parent  = build.transform;
				buildObj.transform.localPosition = new Vector3(0, 0.5f, 0);
				Destroy(buildObj.GetComponent<BoxCollider>());
				buildObj.GetComponent<Renderer>().receiveShadows = false;
			
				if (buildMat.Length > 0) {
					int mat = Random.Range(0,buildMat.Length);
					buildObj.GetComponent<Renderer>().material = buildMat[mat];
				}
			}
			
			Vector3 scale = GetRandomVector3(scaleMin,scaleMax);
			if (uniformScale) {
				// Uniform scale reuses the x sample for all three axes.
				scale = new Vector3(scale.x, scale.x, scale.x);
			}
			Vector3 rotation = GetRandomVector3(rotationVarianceMinus, rotationVariancePlus);
			
			float x;
			if (xStep) {
				x = Random.Range(StepVarianceMin.x,StepVarianceMax.x);
				// Stepping spreads items evenly and adds variance: with range 0 to 10, amount 5
				// and i 3, x is 6 plus a StepVariance sample.
				x = (float) i / amount * (positionRangeMax.x - positionRangeMin.x) + x + positionRangeMin.x;
			}
			else {
				x = Random.Range(positionRangeMin.x, positionRangeMax.x);
			}
			float y;
			if (yStep) {
				y = Random.Range(StepVarianceMin.y,StepVarianceMax.y);
				y = (float) i / amount * (positionRangeMax.y - positionRangeMin.y) + y + positionRangeMin.y;
			}
			else {
				y = Random.Range(positionRangeMin.y, positionRangeMax.y);
			}
			float z;
			if (zStep) {
				z = Random.Range(StepVarianceMin.z,StepVarianceMax.z);
				z = (float) i / amount * (positionRangeMax.z - positionRangeMin.z) + z + positionRangeMin.z;
			}
			else {
				z = Random.Range(positionRangeMin.z, positionRangeMax.z);
			}
			
			Vector3 position = new Vector3(x,y,z);
			if (localPosition) {
				// Converts the offsets so they run along this object's right, up and forward axes.
				position = GetLocalDirection(position);
			}
			
			build.transform.parent = transform;
			build.transform.localPosition = position;
			
			if (useWorldScale) {
				// Unparenting first makes localScale equal the world scale; the object stays
				// unparented unless parentObj is set below.
				build.transform.parent = null;
				build.transform.localScale = scale;
			}
			
			else {
				build.transform.localScale = scale;
			}
			
			if (localRotation) {
				build.transform.localEulerAngles = Vector3.zero;
			}
			// Applies the random Euler angles on top of the current rotation, which is reset first
			// when localRotation is set.
			build.transform.Rotate(rotation);
			
			build.name = buildName + "_" + i;
			
			if (parentObj) {
				build.transform.parent = parentObj;
			}
			
			if (sendParentForward) {
				// sendParentForward and recursiveBuild need the built object to carry its own
				// BuildBackground1, as a prefab can.
				build.GetComponent<BuildBackground1>().parentObj = parentObj;
			}
			
			if (recursiveBuild) {
				// Enabling the copy's component lets its Start run its own Build, nesting one
				// build inside another.
				build.GetComponent<BuildBackground1>().enabled = true;
			}
			builds[i] = build.gameObject;
		}
		
		if (combineAll) {
			StaticBatchingUtility.Combine(builds, gameObject);
		}
	}
	Vector3 GetLocalDirection(Vector3 world) {
		Vector3 local = transform.forward * world.z + transform.right * world.x + transform.up * world.y;
		return local;
	}
}
