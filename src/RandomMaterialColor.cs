using UnityEngine;

public class RandomMaterialColor : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Color c = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f));
		// renderer.material gives this object its own material instance, so objects sharing it
		// keep their colour.
		renderer.material.color = c;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
