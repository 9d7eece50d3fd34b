/*
 * Orbits its object around the world origin at a random whole-number speed of 20 to 39 degrees per
 * second.
 */
using UnityEngine;

public class Blackbird : MonoBehaviour {

	private float Speed;
	
	void Start () {
		Speed = Random.Range(20, 40);
	}
	
	void Update () {
		transform.RotateAround(Vector3.zero, -transform.forward, Speed * Time.deltaTime);
	}
}
