using UnityEngine;

public class ObjectSpawner : MonoBehaviour 
{

	float timer;
	public GameObject SpawnObject;
	public float Interval = 2;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;

		if(timer > Interval)
		{
			// Resetting to zero drops leftover time, so the real period runs slightly over
			// Interval and at most one spawn happens per frame.
			timer = 0;
			Instantiate(SpawnObject,transform.position,transform.rotation);
		}
	
	}
}
