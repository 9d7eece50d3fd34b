using UnityEngine;

public class GravityObject : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
		Vector3 Gravity = Vector3.zero - this.transform.position;
		
		rigidbody.AddForce(  Gravity.normalized * 3.4f * rigidbody.mass );
	}
}
