/*
 * Draws a stats screen from PlayerPrefs showing rabbits killed, double and triple kills and total
 * play time, with a BACK button that loads FluffyTailsScreen. OnGUI redraws it on each call, using
 * the skin that Start loads from Resources.
 */
using System;
using UnityEngine;

public class BunnyHeaven : MonoBehaviour {
	
	GUISkin Skin		= null;
	
	bool		DrawUI	= true;

	void Start () {
	
		Skin = (GUISkin)Resources.Load("skin");
	
	}
	
	void OnGUI()
	{
		if(!DrawUI)
			return;
		
		GUI.skin = Skin;
		
		// A missing key defaults to a zero TimeSpan string, which Parse accepts.
		string playTime = PlayerPrefs.GetString("TotalPlayingTime", TimeSpan.Zero.ToString());
		
		TimeSpan elapsedSpan = TimeSpan.Parse(playTime);
		
		GUILayout.BeginArea(new Rect(160, 100, 450, 700));
			// Killed Bunny.
        	GUILayout.Label("BUNNY KILLED", "Objective");
			GUILayout.Label(PlayerPrefs.GetInt("RabbitsKilled").ToString(), "ObjectivesTitle");
			
			
			// Double Kills.
        	GUILayout.Label("DOUBLE KILLS", "Objective");
			GUILayout.Label(PlayerPrefs.GetInt("DoubleKills").ToString(), "ObjectivesTitle");
			
			// Triple Kills.
        	GUILayout.Label("TRIPLE KILLS", "Objective");
			GUILayout.Label(PlayerPrefs.GetInt("TripleKills").ToString(), "ObjectivesTitle");
			
			
			// Total Play Time.
        	GUILayout.Label("TOTAL TIME PLAYING", "Objective");
			// Parts are not zero-padded, so 1 day, 2 hours and 5 minutes shows as 1 : 2 : 5 : 0.
			GUILayout.Label(elapsedSpan.Days   + " : "+
							elapsedSpan.Hours   + " : "+ 
							elapsedSpan.Minutes + " : "+ 
							elapsedSpan.Seconds, "ObjectivesTitle");
			
            if(GUILayout.Button("BACK" , "BunnyButton"))
			{
				Application.LoadLevel("FluffyTailsScreen");
			}
		GUILayout.EndArea();
	}
	
	void Update () {
	
	}
}
