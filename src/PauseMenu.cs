using UnityEngine;

/// <summary>
/// Only holds a Game reference and has no per-frame behaviour.
/// </summary>
public class PauseMenu : MonoBehaviour {

	public GameObject Game;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
