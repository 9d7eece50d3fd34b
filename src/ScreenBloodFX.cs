using UnityEngine;

public class ScreenBloodFX : MonoBehaviour 
{
	public GameObject    bloodEmitter;

	// Use this for initialization
	void Start ()
	{
		// The emitter is spawned once at this object's position and rotation.
		Instantiate(bloodEmitter, gameObject.transform.position, gameObject.transform.rotation);
	}
	
	/// <summary>
	/// Brings the blood emitter up at the camera.
	/// </summary>
	public void CreateEffect()
	{
		Instantiate(bloodEmitter, Camera.main.transform.position, Camera.main.transform.rotation);
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
