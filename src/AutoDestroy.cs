/*
 * Destroys its game object after LifeTimer seconds of accumulated frame time.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	
	float timer = 0;
	public float LifeTimer = 5;

	void Start () {
	
	}
	
	void Update () {
	
		timer += Time.deltaTime;
		
		if(timer > LifeTimer)
		{
			Destroy(gameObject);
		}
	
	}
}
