using UnityEngine;

public class SimpleTranslate : MonoBehaviour 
{
	public	Vector3		Direction;
	public	float		Speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves Direction * Speed each frame in local space. There is no deltaTime, so the speed
		// follows the frame rate.
		transform.Translate(Direction * Speed);
	}
}
