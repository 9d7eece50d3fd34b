using UnityEngine;

public class MoveableObject : MonoBehaviour 
{
	Rigidbody moveableBody;
	public static bool IsEnabled = true;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		// Static IsEnabled turns off grabbing for every instance at once.
		if(Camera.main != null && IsEnabled)
		{
			if(Input.GetMouseButtonUp(0))
			{
				if(moveableBody != null)//if we have something within our grasp let it go
				{
					// Released bodies become dynamic again and are woken so gravity takes over at
					// once.
					moveableBody.isKinematic = false;
					moveableBody.WakeUp();
					moveableBody = null;
				}
			}
			//If we're holding an object within our grasp it'll follow us relative to positiont
			if(Input.GetMouseButton(0))
			{
				if(moveableBody != null)
				{
					// Setting position directly works only because the body is kinematic while
					// held; it stays 2 units in front of the camera.
					moveableBody.transform.position = Camera.main.transform.position + Vector3.Scale(Camera.main.transform.forward,new Vector3(2,2,2));
				}
			}


			
			//check to see if we picked one up
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				// Reach is 3 units; only tagged rigidbodies can be grabbed.
				if(Physics.Raycast (ray, out hit, 3))
				{
					if(hit.rigidbody != null)
					{
						if(hit.rigidbody.tag == "Moveable")
						{
							moveableBody = hit.rigidbody;
							moveableBody.isKinematic = true;
						}
					}
				}
			}
		}
	}
}
