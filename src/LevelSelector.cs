using UnityEngine;

public class LevelSelector : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
	
	}
	void OnGUI()
	{
		// OnGUI can run several times per frame; the button reports a click only on the event that
		// carries it.
		if(GUI.Button(new Rect(400,500,300,200), "PLAY"))
		{
			Application.LoadLevel("Game");
		}
		if(GUI.Button(new Rect(90,500,300,200), "NEXT"))
		{
			// The async load runs in the background while this menu keeps drawing.
			Application.LoadLevelAsync("Cowboy");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			Application.LoadLevel("Intro");
		}
		if(Input.GetMouseButton(0))
		{
		}
		if(Input.touchCount > 0)
		{
		}
	}
}
