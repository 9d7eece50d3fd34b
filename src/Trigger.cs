using UnityEngine;

public class Trigger : MonoBehaviour {
		
	// Use this for initialization
	void Start ()
	{
		// The renderer is hidden so the trigger volume stays invisible.
		renderer.enabled = false;
	}

	void OnTriggerEnter(Collider collider)
	{
		print("Collided " + collider.name);
		// Matches by object name, not tag. The rabbit is deactivated, not destroyed.
		if (collider.name == "Rabbit")
		{
			gameObject.renderer.material.color = Color.red;
			collider.gameObject.SetActive(false);
		}		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

}
