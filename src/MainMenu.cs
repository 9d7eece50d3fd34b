using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	float timer = 0;
	public Camera GameCamera;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		//if we have two fingers on the screen we'll move the camera up and down
		if(Input.touchCount > 1)
		{
			// Tilt moves the camera: z of -0.5 stops it, other values move it forward or back
			// scaled by 0.2.
			GameCamera.transform.Translate(new Vector3(0,0,(0.5f + Input.acceleration.z) * 0.2f));
		}
		if(Input.touchCount > 2)
		{
			//and a third to switch to the game...  we have a time since punching a shit ton of fingers up will make you skip the menu otherwise (for i.e. 5 fingers in 0.01 seconds)
			if(timer >1)
				Application.LoadLevel (1);
		}
	}
}
