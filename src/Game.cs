/*
 * Runs one planet scene as a state machine with six states: viewing the level select, playing,
 * paused, shop, complete and failed. SetState switches cameras, UI, time scale, music and weapons
 * for each state. Update handles per-state Escape input after a short settle time and eases the
 * main camera, and OnGUI draws the pause menu and the level-select buttons. Kill events are
 * grouped within a short window into double, triple or mega kill events, and kill totals, unlock
 * flags and play time are kept in PlayerPrefs. Start must run first: it sets the static Instance,
 * loads resources, registers listeners and enters VIEWING.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Pairs a level name with an unlock number and a flag saying whether that level is unlocked.
    /// </summary>
    class PlanetUnlockData
    {
        public PlanetUnlockData() { }

        public string LevelName { get; set; }
        public int UnlockNumber { get; set; }
        public bool IsUnlocked { get; set; }
    }

    // list of planets and their unlock data
    private List<PlanetUnlockData> List = new List<PlanetUnlockData>();

	public GameObject IntroRabbit;
	public bool IsObjectiveMode = false;
	public string LevelMusic = string.Empty;
	
	/// <summary>
	/// Overwritten in Start with a point 10 units behind the main camera; Update eases the camera
	/// toward it while IsObjectiveMode is set.
	/// </summary>
	public Vector3 CameraOffsetPosition = Vector3.zero;
	
	/// <summary>
	/// Instance created at the end of Start and kept hidden until the first entry into GAME.
	/// </summary>
	private GameObject LevelNamePrefab;
	public string LevelName = string.Empty;
	public static GameObject UnlockableUI;
	
	public enum State
	{
		GAME,
		PAUSED,
		COMPLETE,
		FAILED,
		VIEWING,
		SHOP
	};
	
	/// <summary>
	/// Main camera position captured in Start; Update eases back toward it when not in objective
	/// mode.
	/// </summary>
	private Vector3 StartCameraPosition = Vector3.zero;
	
	public ParticleSystem HitGroundEffect;
	
	private UIScript UiScript;
	
	public GameObject PlanetInfo;
	public GameObject PlaySpinner;
	
	/// <summary>
	/// Pause camera position captured in Start; VIEWING, PAUSED, COMPLETE and FAILED move the pause
	/// camera back to it.
	/// </summary>
	Vector3 PauseCameraPosition;
	/// <summary>
	/// Game camera position captured when leaving play, then blended toward PauseCameraPosition
	/// each frame while paused.
	/// </summary>
	Vector3 BlendedCameraPosition;
	
	State GameState = State.VIEWING;
	/// <summary>
	/// Previous state, used by GAME to tell a resume from pause apart from a first start.
	/// </summary>
	State m_LastState = State.VIEWING;
	
	ParticleSystem DefaultHitGroundEffect;
	
	public static GameObject UnlockUI;
	
	GameObject ScareRabbitPrefab;
	public GameObject Planet;
	
	/// <summary>
	/// Assigned in Start, so it is not set before this component's Start has run.
	/// </summary>
	public static Game Instance;
	public GameObject PauseCamera;
	public GameObject GameCamera;
	public GameObject GameUI;

	public GameObject RabbitToSpawn;
	private GameObject DefaultRabbit;
	
	string UniqueID = string.Empty;
	
	/// <summary>
	/// Unscaled seconds since the last state change; it keeps counting while timeScale is 0 during
	/// pause.
	/// </summary>
	private float m_InStateTimer = 0.0f;
	/// <summary>
	/// Taken when the component is created; OnDestroy subtracts it to get this session's play time.
	/// </summary>
	private double StartPlayTime = SystemTime.timeSinceLaunch;
	/// <summary>
	/// Saved kill total as read in Start, kept as a snapshot of where this session began.
	/// </summary>
	public static int LastSessionBunniesKilled = 0;
	
	public GUISkin Skin;
	/// <summary>
	/// In-memory copy of the saved RabbitsKilled total.
	/// </summary>
	public static int BunniesKilled;	

	public Font ScoreFont;
	
	public GUISkin TransparentGUISkin;
	
	public Texture  Arrow;
	public Texture  ArrowRight;
	/// <summary>
	/// Scene names for the arrows; an empty string means there is no such level.
	/// </summary>
	public string NextLevel;
	public string PrevLevel;
	
	public int UnlockCount;
	/// <summary>
	/// Set by CheckUnlockStatus; chooses between the lock icon and the play button in OnGUI.
	/// </summary>
	public bool IsLocked;
	
	
	public State GetState()
	{
		return GameState;
	}
	
	/// <summary>
	/// Relies on ScareRabbitPrefab, which is loaded in Start.
	/// </summary>
	public void PlantScareRabbit( Vector3 position, float distance )
	{
		GameObject scarer = (GameObject)Instantiate( ScareRabbitPrefab, position, Quaternion.identity );
		scarer.GetComponent<ScareRabbits>().Scare( distance );
	}
	
	/// <summary>
	/// Rereads the saved total before adding, so the stored value stays the sum; e.g. saved 40 plus
	/// count 10 stores and caches 50.
	/// </summary>
	private void AddBunniesKilled( int count )
	{				
		BunniesKilled = PlayerPrefs.GetInt( "RabbitsKilled" );
		
		BunniesKilled += count;
		
		PlayerPrefs.SetInt( "RabbitsKilled", BunniesKilled );
	}
	
	
	
	/// <summary>
	/// The unlock flag is stored under the level's own name; a missing key reads as 0, so the level
	/// counts as locked, and any nonzero value unlocks it.
	/// </summary>
	void CheckUnlockStatus()
	{
		int unlocked = PlayerPrefs.GetInt( LevelName );
		
		if( unlocked == 0 )
		{
			PlaySpinner.SetActive( false );
			IsLocked = true;
		}
		else
		{
			IsLocked = false;
			PlaySpinner.SetActive( true );
		}
	}
	
	public void SetState( State state )
	{
		// On the level named TutorialIsland every call returns at once, so GameState stays at its
		// initial VIEWING and none of the setup below runs, including the call from Start.
		if( LevelName == "TutorialIsland" ) return;
		
		m_LastState = GameState;
		GameState = state;
		// Restarting the timer makes Update ignore Escape for 0.2 s, so one key press cannot both
		// enter and leave a state.
		m_InStateTimer = 0f;
	
		Debug.Log( "^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^" );
		Debug.Log( "Setting state ...... " + LevelName + " state:" + GameState );
		
		// Every state change stops all audio before the new state starts its own.
		AudioController.StopAll( 3f );
		
		BunnyKillerShop bunnyShop = gameObject.GetComponent<BunnyKillerShop>();
		
		// The shop is turned off on every change and turned back on only for SHOP, which needs a
		// BunnyKillerShop on this object.
		if( bunnyShop != null )
		{
			bunnyShop.enabled = false;
		}
		
		switch( state )
		{
			case State.SHOP:
			{
				gameObject.GetComponent<BunnyKillerShop>().enabled = true;
				WeaponManager.Instance.Disable( string.Empty );
				break;
			}
			
			case State.VIEWING:
			{
				IntroRabbit.SetActive( true );
				
				CheckUnlockStatus();
				
				Planet.GetComponent<Rotate>().enabled = true;
				SetLevelSelectUI( true );
				
				PauseCamera.transform.position = PauseCameraPosition;
				AudioController.Play( LevelMusic );
				
				PauseCamera.SetActive( true );
				GameCamera.SetActive( false );	
				
				// Restores normal speed after PAUSED, COMPLETE or FAILED changed the time scale.
				Time.timeScale = 1f;		
				break;
			}
			
			case State.GAME:
			{
				IntroRabbit.SetActive( false );
				
				WeaponManager.Instance.Enable( string.Empty );
				
				WorldNavigationController.Instance.SetDefaultTiltPosition();
				
				Planet.GetComponent<Rotate>().enabled = false;
			
				WeaponManager.Instance.Enable( "GAME STATE " + state );
				
				SetLevelSelectUI( false );
			
				Time.timeScale = 1f;
				
				PauseCamera.SetActive( false );
				GameCamera.SetActive( true );
				GameUI.SetActive( true );
				
				// Only a fresh start of play hides the planet info and shows the level name;
				// resuming from pause leaves both as they were.
				if( m_LastState != State.PAUSED )
				{
					PlanetInfo.SetActive( false );
					
					if( LevelNamePrefab != null )
					{
						LevelNamePrefab.SetActive( true );
					}
				}
			
				break;
			}
			
			case State.PAUSED:
			{
				// Objective progress is saved before the pause takes effect.
				Objectives.Instance.Save();
				
				WeaponManager.Instance.Disable( "GAME STATE " + state );
				
				// remove the ui
				GameUI.SetActive( false );
				
				GameCamera.SetActive( false );
				PauseCamera.transform.position = PauseCameraPosition;
				
				PlanetInfo.SetActive( false );
				
				// Captured before the pause camera takes over, so Update can blend from the last
				// game view into the pause view.
				BlendedCameraPosition = GameCamera.transform.position;
				
				// Stops scaled time; Gun stops firing and moving while timeScale is 0.
				Time.timeScale = 0f;
				
				SetLevelSelectUI( false );
				
				PauseCamera.SetActive( true );
				PauseCamera.camera.enabled = true;
				
				break;
			}
			
			case State.COMPLETE:
			{
				PauseCamera.transform.position = PauseCameraPosition;
				
				BlendedCameraPosition = GameCamera.transform.position;
			
				// Completion runs the scene at triple speed and turns off only the game camera's
				// Camera component, not its object.
				Time.timeScale = 3.0f;
				
				GameCamera.camera.enabled = false;
				
				PauseCamera.SetActive( true );
				break;
			}
			
			case State.FAILED:
			{
				PauseCamera.transform.position = PauseCameraPosition;
				BlendedCameraPosition = GameCamera.transform.position;
				
				// Failure drops into slow motion at a tenth of normal speed.
				Time.timeScale = 0.1f;
				
				GameCamera.SetActive( false );
				PauseCamera.SetActive( true );
				
				break;
			}
		}
	}
	
	void SetLevelSelectUI( bool Visible )
	{
		// The level-select elements are found by tag on each call rather than cached.
		GameObject[] list = GameObject.FindGameObjectsWithTag( "UILevelSelectElement" );
		
		foreach( GameObject target in list )
		{
			target.SetActive( Visible );
		}
	}
	
	// Adds the time played since this world started to the saved total.
	void OnDestroy()
	{
		// The total is stored as a TimeSpan string, and a missing key starts from zero; e.g.
		// stored 01:00:00 plus 90 seconds played saves 01:01:30.
		TimeSpan played = TimeSpan.FromSeconds( SystemTime.timeSinceLaunch - StartPlayTime );
		PlayerPrefs.SetString( "TotalPlayingTime", ( TimeSpan.Parse( PlayerPrefs.GetString( "TotalPlayingTime", TimeSpan.Zero.ToString() ) ) + played ).ToString() );
	}
	
	void OnDisable()
	{
		// Removes the four listeners that Start adds.
		Events.instance.RemoveListener<RabbitKilledEvent>( OnRabbitKilled );
		Events.instance.RemoveListener<RabbitDoubleKillEvent>( OnDoubleKill );
		Events.instance.RemoveListener<RabbitTripleKillEvent>( OnTripleKill );
		Events.instance.RemoveListener<RabbitMegaKillEvent>( OnMegaKill );
	}
	
	/// <summary>
	/// Creates the unique ID for the current user/device.
	/// </summary>
	void CreateUniqueID()
	{
		// An empty string means no ID has been saved yet; a new GUID is then generated and stored,
		// so later launches reuse it.
		UniqueID = PlayerPrefs.GetString( "UniqueID" );
		
		if( UniqueID == string.Empty )
		{
			System.Guid g = System.Guid.NewGuid();
			
			UniqueID = g.ToString();
			
			PlayerPrefs.SetString( "UniqueID", UniqueID );
			
			Debug.Log( "No guid found generating ... " + UniqueID );
		}
		else
		{
			Debug.Log( "Found unique guid " + UniqueID );
		}
	}
	
	IEnumerator ABC()
	{
		yield return 1;
	}
	
	public ParticleSystem GetHitEffect()
	{
		// Falls back to the effect loaded from Resources in Start when none is set in the
		// inspector.
		if( HitGroundEffect == null ) return DefaultHitGroundEffect;
		
		return HitGroundEffect;
	}
	
	public GameObject GetRabbitToSpawn()
	{
		// Falls back to the rabbit loaded from Resources in Start when none is set in the
		// inspector.
		if( RabbitToSpawn == null ) return DefaultRabbit;
		
		return RabbitToSpawn;
	}
	
	void Start()
	{
		Debug.Log( "GAME START FUNCTION" );
		
		DefaultRabbit = Resources.Load<GameObject>( "Rabbit/RabbitBase" );
		DefaultHitGroundEffect = Resources.Load<ParticleSystem>( "Particles/GroundBulletHitBunnyIsland" );
		
		Instance = this;
		
		Debug.Log( "SET INSTANCE" );
		
		// A level is marked complete by the key LevelName plus Completed holding 1; that shows the
		// first child of the CompletedObjectiveUI object.
		if( PlayerPrefs.GetInt( LevelName + "Completed" ) == 1 )
		{
			GameObject.FindGameObjectWithTag( "CompletedObjectiveUI" ).transform.GetChild(0).gameObject.SetActive( true );
		}
		
		Debug.Log( "LOADING SKIN" );
		
		Skin = Resources.Load<GUISkin>( "skin" );
		
		Debug.Log( " SETTING CAMERA" );
		
		StartCameraPosition = Camera.main.transform.position;
		// Places the objective-mode camera target 10 units back along the main camera's view
		// direction.
		CameraOffsetPosition = Camera.main.transform.position - Camera.main.transform.forward * 10f;
		
		ScareRabbitPrefab = Resources.Load<GameObject>( "Prefabs/ScareRabbits" );
		
		Debug.Log( " SCARE RABBIT" );

		Events.instance.AddListener<RabbitKilledEvent>( OnRabbitKilled );
		Events.instance.AddListener<RabbitDoubleKillEvent>( OnDoubleKill );
		Events.instance.AddListener<RabbitTripleKillEvent>( OnTripleKill );
		Events.instance.AddListener<RabbitMegaKillEvent>( OnMegaKill );

		CreateUniqueID();

		BunniesKilled = PlayerPrefs.GetInt( "RabbitsKilled" );
		
		LastSessionBunniesKilled = BunniesKilled;
		
		RaycastHit hit;
			
		// Moves the game camera to 4 units in front of whatever its forward ray hits; e.g. a hit
		// 20 units away moves it 16 units forward.
		if( Physics.Raycast( GameCamera.transform.position, GameCamera.transform.forward, out hit ) )
		{
			GameCamera.transform.position = hit.point + Vector3.Scale( -GameCamera.transform.forward, new Vector3( 4,4,4 )  );
		}
		
		if( PauseCamera != null )
		{
			// Must be captured before SetState(VIEWING) below, which moves the pause camera to
			// this position.
			PauseCameraPosition = PauseCamera.transform.position;
		}
		
		BlendedCameraPosition = GameCamera.transform.position;

		StartCoroutine( ABC() );
		SetState( State.VIEWING );
		
		UnlockableUI = (GameObject)Resources.Load( "Prefabs/UnlockUIBackplane" );
		
		// The level-name banner is created after SetState, so VIEWING does not touch it; GAME
		// shows it later.
		LevelNamePrefab = (GameObject)Instantiate( Resources.Load( "Prefabs/LevelName" ) );
		LevelNamePrefab.GetComponent<LevelName>().SetLevelName( LevelName );
		LevelNamePrefab.SetActive( false );
	}
	
	void Awake()
	{
		// loading gui and other stuff now all in start
	}
	
	/// <summary>
	/// Set once a scene load is requested, so OnGUI draws nothing more and no second load can
	/// start.
	/// </summary>
	bool isLoading = false;
	
	void OnGUI()
	{
		// if the level is loading, don't run any of this other stuff
		if( isLoading == true ) return;
		
		GUI.skin = Skin;

		if( GameState == State.PAUSED )
		{			
			GUILayout.BeginArea( new Rect(50,140,800,700) );

			// RESUME does not return, so the rest of the menu is still laid out in this pass.
			if( GUILayout.Button( "RESUME", "BunnyButtonRed" ) )
			{
				SetState( State.GAME );
			}
		
			if( GUILayout.Button( "SELECT WORLD", "BunnyButtonSmall" ) )
			{
				// Reloading the current scene runs Start again and returns to VIEWING, the level
				// select.
				Application.LoadLevel( Application.loadedLevel );
				// Closes the area before the early return so GUILayout's begin and end calls stay
				// paired.
				GUILayout.EndArea();
				return;
			}
			
			if( GUILayout.Button( "BUNNY KILLER STORE", "BunnyButtonSmall" ) )
			{
				SetState( State.SHOP );
				GUILayout.EndArea();
				return;
			}
			
			if( GUILayout.Button( "MAIN MENU", "BunnyButtonSmall" ) )
			{
				Application.LoadLevel( "Intro" );
				GUILayout.EndArea();
				return;
			}
			
			GUILayout.EndArea();
		}
		
		if( GameState == State.VIEWING )
		{	
			
			// A locked planet shows a lock icon that does nothing; an unlocked one gets an
			// invisible button over the same spot that starts play.
			if( IsLocked == true )
			{
				if( GUI.Button( new Rect( 850, 230, 200, 200 ), string.Empty, "LockIcon" ) )
				{
					
				}
			}
			else if( GUI.Button( new Rect( 850, 230, 200, 200 ), string.Empty, GUIStyle.none) )
			{
				SetState( State.GAME );
				return;
			}
			
			// With no previous level, an invisible button in the same place returns to the Intro
			// scene instead.
			if( PrevLevel != string.Empty )
			{
				if( GUI.Button( new Rect( 10, 567, 163, 143 ), string.Empty, "PrevButton" ) )
				{
					
					if( isLoading == false )
					{
						isLoading = true;
						Application.LoadLevel( PrevLevel );
						return;
					}
				}
			}
			else if( GUI.Button( new Rect( 10, 567, 163, 143 ), string.Empty, GUIStyle.none ) )
			{
				if( isLoading == false )
				{
					isLoading = true;
					Application.LoadLevel( "Intro" );
					return;
				}
			}
			
			// No next arrow is drawn when NextLevel is empty.
			if( NextLevel != string.Empty )
			{
				if( GUI.Button( new Rect( Screen.width - 173, 567, 163, 143 ), string.Empty, "NextButton" ) )
				{
					if( isLoading == false )
					{
						isLoading = true;
						Application.LoadLevel( NextLevel );
						
						return;
					}
				}
			}
		}
	}
	
	private bool isGatheringKills = false;
	private int m_MultipleRabbitsKilled = 0;
	private float m_KillTimer = 0f;
	/// <summary>
	/// Length in seconds of the window that groups kills into one multi-kill.
	/// </summary>
	private float m_TimeBetweenDoubleKills = 0.1f;
	
	/// <summary>
	/// The window runs from the first kill, since later kills do not reset the timer; e.g. three
	/// kills within 0.1 s raise one triple kill event. A single kill raises nothing, and four or
	/// more count as a mega kill.
	/// </summary>
	void UpdateGame()
	{
		if( isGatheringKills == true )
		{
			m_KillTimer += Time.deltaTime;
			
			if( m_KillTimer >= m_TimeBetweenDoubleKills )
			{
				isGatheringKills = false;
				m_KillTimer = 0f;
				
				if( m_MultipleRabbitsKilled == 2 )
				{
					Events.instance.Raise( new RabbitDoubleKillEvent() );
				}
				
				if( m_MultipleRabbitsKilled == 3 )
				{
					Events.instance.Raise( new RabbitTripleKillEvent() );
				}
				
				if( m_MultipleRabbitsKilled > 3 )
				{
					Events.instance.Raise( new RabbitMegaKillEvent() );
				}
			
				Debug.Log( "You killed " + m_MultipleRabbitsKilled + " rabbits" );
				m_MultipleRabbitsKilled = 0;
			}
		}
	}
		
	void OnDoubleKill( RabbitDoubleKillEvent e )
	{
		int doubleKills = PlayerPrefs.GetInt( "DoubleKills" );
		
		// Adds one to the saved double kill count and plays its announcer sound.
		PlayerPrefs.SetInt( "DoubleKills", doubleKills + 1 );
		
		AudioController.Play( "Double Kill" );
	}
	
	void OnTripleKill( RabbitTripleKillEvent e )
	{
		int tripleKills = PlayerPrefs.GetInt( "TripleKills" );
		
		// Adds one to the saved triple kill count and plays its announcer sound.
		PlayerPrefs.SetInt( "TripleKills", tripleKills + 1 );
		
		AudioController.Play( "DotA Triple Kill" );
	}
	
	void OnMegaKill( RabbitMegaKillEvent e )
	{
	}
	
	void OnRabbitKilled( RabbitKilledEvent e )
	{
		// Counts the kill and opens the grouping window, which UpdateGame closes while in GAME.
		m_MultipleRabbitsKilled++;
		isGatheringKills = true;
		
		Debug.Log( "**>> Rabbit Killed" );
	}

	void Update()
	{
		// Nothing runs while a scene load is in progress.
		if( Application.isLoadingLevel == true ) return;
		
		if( Camera.main != null )
		{
			if( IsObjectiveMode == true )
			{
				// Lerping by deltaTime each frame covers a share of the remaining distance; at 60
				// frames per second with factor 3, that is about 5% a frame.
				Camera.main.transform.position = Vector3.Lerp( Camera.main.transform.position, CameraOffsetPosition, Time.deltaTime );
			}
			else
			{
				Camera.main.transform.position = Vector3.Lerp( Camera.main.transform.position, StartCameraPosition, Time.deltaTime * 3f );
			}
		}
		
		// Editor-only keys on Windows add 1, 10 or 100 to the saved kill total.
		if( Application.platform == RuntimePlatform.WindowsEditor )
		{
			if( Input.GetKeyDown( KeyCode.F1 ) )
			{
				AddBunniesKilled( 1 );
			}
			
			if( Input.GetKeyDown( KeyCode.F2 ) )
			{
				AddBunniesKilled( 10 );
			}
			
			if( Input.GetKeyDown( KeyCode.F3 ) )
			{
				AddBunniesKilled( 100 );
			}
		}

        m_InStateTimer += Time.unscaledDeltaTime;

        // Per-state input waits 0.2 s after each state change.
        if (m_InStateTimer > 0.2f)
        {
            switch (GameState)
            {
                case State.VIEWING:
                    {
                        // Press escape to quit 
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            GuiTextDebug.debug("********** UpdateViewing - ESCAPE PRESSED *************");

                            m_InStateTimer = 0;
                            Application.LoadLevel("Intro");
                        }

                        break;
                    }

                case State.GAME:
                    {
                        UpdateGame();

                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            m_InStateTimer = 0f;

                            GuiTextDebug.debug("********** UpdateGame - ESCAPE PRESSED *************");

                            SetState(State.PAUSED);
                        }

                        break;
                    }

                case State.PAUSED:
                    {
                        // Moves 10% of the remaining distance each frame, measured in frames
                        // rather than time, so it still runs while timeScale is 0.
                        BlendedCameraPosition = Vector3.Lerp(BlendedCameraPosition, PauseCameraPosition, 0.1f);

                        PauseCamera.transform.position = BlendedCameraPosition;

                        // Press escape to resume 
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            m_InStateTimer = 0f;

                            GuiTextDebug.debug("********** UpdatePause - ESCAPE PRESSED *************");

                            SetState(State.GAME);
                        }

                        break;
                    }
            }
        }
	}
}
