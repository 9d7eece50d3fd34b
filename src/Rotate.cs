using UnityEngine;

public class Rotate : MonoBehaviour {
		
	public Vector3 Direction = new Vector3(0,1,0);
	public float Speed = 2.0f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The same step is used on every axis and weighted by Direction. The defaults give 2
		// degrees per second about y.
		Vector3 deltaStep = new Vector3(Time.deltaTime * Speed, Time.deltaTime * Speed , Time.deltaTime * Speed);
		transform.Rotate(Vector3.Scale(Direction, deltaStep));
	}
}
