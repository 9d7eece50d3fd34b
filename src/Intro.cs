/*
 * Runs the title screen. KILL triggers a rocket attack on the intro bunny; after fixed delays the
 * bunny dies and either the tutorial or the main island loads. Start resets the time scale to 1
 * because a game scene can leave it changed.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
	public GUISkin Skin;
	private float timer;
	public GameObject RocketAttack;
	bool hasStarted = false;
	bool bunnyExploded = false;
	bool loaded = false;

	void Start()
	{
		Time.timeScale = 1f;
		
		timer = 0f;
		
		AudioController.Play( "happy-to-be" );
	}
	
	void OnGUI()
	{
		if( hasStarted == false )
		{
			GUI.skin = Skin;
		
			GUILayout.BeginArea( new Rect(50,300,800,700) );
	
			if( GUILayout.Button( "KILL", "BunnyButtonRed") )
			{
				hasStarted = true;
				RocketAttack.SetActive( true );
				
				IntroBunny.Instance.SetScared();
			}
		
			if( GUILayout.Button( "EXTRAS", "BunnyButtonSmall" ) )
			{
				Application.LoadLevel( "FluffyTailsScreen" );
			}
	
			if( GUILayout.Button( "EXIT", "BunnyButtonSmall" ) )
			{
				Application.Quit();
			}
		
			GUILayout.EndArea();
		}
	}
	
	void Update()
	{
		if( hasStarted == true )
		{
			// At 3.2 s the bunny dies once; at 4 s a single load starts, going to TutorialIsland
			// until PlayedTutorial is saved as 1.
			if( timer > 3.2f && bunnyExploded == false )
			{
				if( IntroBunny.Instance != null )
				{
					IntroBunny.Instance.SetDead();
				}
				
				bunnyExploded = true;
				Rabbit rabbit = (Rabbit)GameObject.FindObjectOfType( typeof( Rabbit ) );
				
				if( rabbit != null )
				{
					rabbit.Kill();
				}
			}
		
			if( timer > 4f && loaded == false )
			{
				loaded = true;
				int playedTutorial = PlayerPrefs.GetInt( "PlayedTutorial" );
				if( playedTutorial == 1 )
				{
					Application.LoadLevel( "BunnyIsland" );
				}
				else
				{
					Application.LoadLevel( "TutorialIsland" );
				}
			}
			
			timer += Time.deltaTime;
		}
	}
}
