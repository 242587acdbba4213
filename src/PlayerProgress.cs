using UnityEngine;

public class PlayerProgress : MonoBehaviour {

	public Transform start, end;
	public Sun sun;
	public Fade fade;
	
	public bool forSun, forFade;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Same 0-to-1 progress as PlayerMove; forSun wins over forFade.
		float r = (transform.position.z - start.position.z)/(end.position.z - start.position.z);
		if(forSun)
			sun.u = r;
		else if(forFade)
		{
			fade.u = r;
		}
	}
}
