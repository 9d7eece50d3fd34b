using UnityEngine;

public class TopScores : MonoBehaviour 
{
	private GUISkin				Skin;

	// Use this for initialization
	void Start () 
	{
		Skin = Resources.Load<GUISkin>("skin");
	}
	
	void OnGUI()
	{
		GUI.skin = Skin;

		// Both the BACK button and Escape return to the Intro scene. The button uses a fixed pixel
		// rectangle.
		if (GUI.Button (new Rect(10,555,450,150), "BACK","BunnyButtonRed"))
		{
			Application.LoadLevel ("Intro");
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel ("Intro");
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
