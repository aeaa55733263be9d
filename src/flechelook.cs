using UnityEngine;

public class flechelook : MonoBehaviour {
	
	
	
	
	public GameObject obj;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(obj != null)
		{
		
		
		   // The root is moved onto the camera each frame, so the arrow follows the view before it
		   // turns.
		   transform.root.position = Camera.main.transform.position;
    	  transform.root.rotation = Camera.main.transform.rotation;

		// Using the arrow's own height for the target keeps LookAt turning only about Y, so the
		// arrow never tilts.
		Vector3 targetPos = new Vector3(obj.transform.position.x,transform.position.y,obj.transform.position.z); //makes Y of the object 
		transform.LookAt(targetPos);											  // you want to look at to the same as the Y of the object
																				  // looking at. That way, the GameObject won't tilt
		
		
		}
		
		
		
	
		
		
		
	
		
	
	}
}
