/*
 * Pulls this rigidbody toward the world origin with a mass-scaled constant force.
 */
using UnityEngine;

public class GravityObject : MonoBehaviour
{
	void Start()
	{
	
	}

	void FixedUpdate()
	{
		Vector3 Gravity = Vector3.zero - this.transform.position;
		
		rigidbody.AddForce(  Gravity.normalized * 3.4f * rigidbody.mass );
	}
}
