using UnityEngine;

public class ScareRabbits : MonoBehaviour 
{
	public void Scare(float distance)
	{
		// Every object tagged "Rabbit" needs a Rabbit component for the call below.
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Rabbit");
		foreach (GameObject rabbit in objs)
		{
			// Strict less-than, so a rabbit exactly at distance is not scared.
			if (Vector3.Distance(rabbit.transform.position, transform.position) < distance)
			{
				rabbit.GetComponent<Rabbit>().SetScared(transform.position);
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
}
