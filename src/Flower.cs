/*
 * Clones the Petal child petals−1 times, each turned about the forward axis 360/petals degrees
 * past the previous one.
 */
using UnityEngine;

public class Flower : MonoBehaviour {

	public int petals;
	private GameObject firstPetal;

	void Start () {
		firstPetal = transform.FindChild("Petal").gameObject;
		for (int i = 1; i < petals; i++) {
			GameObject clone = Instantiate(firstPetal, firstPetal.transform.position, firstPetal.transform.rotation) as GameObject;
			clone.transform.parent = transform;
			// Integer division: with 7 petals each step is 51 degrees, so the last gap is 54.
			clone.transform.RotateAround(transform.position, transform.forward, 360 / petals);
			firstPetal = clone;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
