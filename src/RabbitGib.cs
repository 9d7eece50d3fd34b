/*
 * Gives the gib a one-time random impulse when it spawns: up to 2.4 on X and Z and up to 4 on Y,
 * in either direction.
 */
using UnityEngine;

public class RabbitGib : MonoBehaviour {

	private float sidewards = 2.4f;
	private float upwards = 4.0f;
	
	void Start () {
		var x = Random.Range(-sidewards, sidewards);
		var y = Random.Range(-upwards, upwards);
		var z = Random.Range(-sidewards, sidewards);	
		rigidbody.AddForce(x, y, z, ForceMode.Impulse);
	}
	
	void Update () {
		
	}
}
