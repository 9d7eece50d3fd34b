/*
 * Rotates the planet each frame about a skewed axis while rotation is switched on, and publishes
 * itself as Instance when it starts.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
	
	private float Speed = 6;
	private Vector3 Direction = new Vector3(0.3f, 1, 0.3f);
	public static Planet Instance;
	/// <summary>
	/// Starts false, so the planet stays still until StartRotation is called.
	/// </summary>
	private bool rotatePlanet;
	
	void Start () {
		Debug.Log("START ACCEL");
		Instance = this;
	}
	
	public void StopRotation(){
		rotatePlanet = false;
	}
	
	public void StartRotation(){
		rotatePlanet = true;	
	}
	
	void Update () {
		
		if(rotatePlanet){
		var rot = new Vector3(Time.deltaTime * Speed, Time.deltaTime * Speed, Time.deltaTime * Speed);
		transform.Rotate(Vector3.Scale(Direction, rot));
		}
	}
}
