/*
 * Keeps the game's objectives in order, one group per planet, saves progress in PlayerPrefs and
 * draws the objective panels. Start builds five PlanetObjectives groups into ObjectivesList in a
 * fixed order, so a list position matches the saved "ObjectiveWorldIndex". It also reads the saved
 * objective index. After a short delay, Update offers the current objective through the
 * NEXTOBJECTIVE state, and OnGUI starts it when PLAY is pressed. Handlers for
 * ObjectiveCompleteEvent and ObjectiveFailedEvent from the shared Events manager advance the
 * index, unlock weapons or planets and switch SetState, which enables or blocks play.
 * ObjectiveTimer and the carrot objective classes at the end count time or events while an
 * objective runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start sets Instance, so it stays null until Start has run. The static Reset and UnlockAllPlanets
/// work on PlayerPrefs alone, although Reset also needs WeaponManager.Instance.
/// </summary>
public class Objectives : MonoBehaviour {
	/// <summary>
	/// ObjectiveList is kept in play order and indexed by ObjectiveIndex. LevelName is compared
	/// with Game.Instance.LevelName to decide whether the loaded scene belongs to this world.
	/// PlanetToUnlock is the PlayerPrefs key set to 1 when the world is finished; an empty value
	/// leads to GAMEFINISHED instead. PLAY on the COMPLETED panel loads LevelToLoad.
	/// </summary>
	public class PlanetObjectives
	{
		public List<Objective> ObjectiveList = new List<Objective>();
		public string LevelName;
		public string PlanetToUnlock;
		public string LevelToLoad;
	}
	/// <summary>
	/// ObjectiveIndex is mirrored to the "ObjectiveIndex" key by GetNextObjective.
	/// ObjectiveWorldIndex is read only once in Start, while most later code reads the world index
	/// from PlayerPrefs again.
	/// </summary>
	private int ObjectiveIndex    =	0;
	private int ObjectiveWorldIndex = 	0;

	public PlanetObjectives BunnyIslandObjectives = new PlanetObjectives();
	public PlanetObjectives WesternPlanetObjectives = new PlanetObjectives();
	public PlanetObjectives SnowWhitePlanetObjectives = new PlanetObjectives();
	public PlanetObjectives NinjaPlanetObjectives = new PlanetObjectives();
	public PlanetObjectives PiratePlanetObjectives = new PlanetObjectives();
	
	/// <summary>
	/// The order of this list is the world order: index 0 is the Bunny Forest group and index 4 the
	/// pirate group, matching the saved world index.
	/// </summary>
	public List<PlanetObjectives> ObjectivesList = new List<PlanetObjectives>();
		
	private GUISkin Skin;
	
	/// <summary>
	/// m_Delay grows only while start is true, and the first objective is offered once it passes
	/// 0.4 s. When an objective completes, m_startNext is set; it is cleared, with m_Delay set back
	/// to zero, once m_Delay reaches m_DelayBetweenObjectives.
	/// </summary>
	private float m_Delay			= 	0f;
	private float m_DelayBetweenObjectives = 2f;
	private bool m_startNext = false;
	
	private Objective m_CurrentObjective;
	
	/// <summary>
	/// The clock icon is static so that ObjectiveTimer.DrawUI can draw it without a reference to
	/// this component. Start loads it.
	/// </summary>
	public static Texture ClockIcon;
	
	public static Objectives Instance;
	
	/// <summary>
	/// Start sets this flag only when the saved objective index still points inside the current
	/// world's list. Update uses it once.
	/// </summary>
	private bool start = false;
	
	/// <summary>
	/// HIDDEN is normal play. Every other state shows a panel while weapons and world navigation
	/// are disabled. The state field starts as HIDDEN, the enum's zero value.
	/// </summary>
	private enum State
	{
		HIDDEN,
		NEXTOBJECTIVE,
		FAILEDOBJECTIVE,
		COMPLETED,
		GAMEFINISHED,
	}
	/// <summary>
	/// This is true only while an objective is running, after PLAY, RESUME or RETRY. It gates the
	/// corner HUD, Save and the objective's per-frame Update.
	/// </summary>
	private bool drawSmallObjectiveBox = false;
	
	/// <summary>
	/// SetState resets this timer to zero, so OnGUI holds back every panel for 2 seconds after any
	/// change to a state other than HIDDEN.
	/// </summary>
	private float delayUITimer		= 0;

	private State state;
	
	/// <summary>
	/// Shifts all panel areas sideways; OnGUI adds it to each panel's x position.
	/// </summary>
	public float xoffset = -45;
		
	/// <summary>
	/// Stops listening for objective events.
	/// </summary>
	void OnDestroy()
	{
		Debug.Log("Script was destroyed");
			Events.instance.RemoveListener<ObjectiveCompleteEvent>	(OnObjectiveCompleteEvent);
			Events.instance.RemoveListener<ObjectiveFailedEvent>	(OnObjectiveFailedEvent);
		
		// For the two carrot objective classes below, Destroy only removes their event listeners,
		// so no handler points at an objective after this component is gone.
		foreach (PlanetObjectives obj in ObjectivesList)
		{
			foreach (Objective o in obj.ObjectiveList)
			{
				o.Destroy();
			}
		}
	}	
	/// <summary>
	/// Only a running objective writes its progress. For CollectCarrotsObjective, SaveValue first
	/// copies CurrentCount into StoreValue.
	/// </summary>
	public void Save()
	{
		if (m_CurrentObjective != null && drawSmallObjectiveBox)
		{
			m_CurrentObjective.SaveValue();
		}
	}
	
	/// <summary>
	/// These are the same keys used as PlanetToUnlock values. Start always sets "The Bunny Forest"
	/// itself, so that key is not needed here.
	/// </summary>
	public static void UnlockAllPlanets()
	{
		PlayerPrefs.SetInt("NINJAS KILL BILL", 1);
		PlayerPrefs.SetInt("Bunny Western", 1);
		PlayerPrefs.SetInt("Snow White", 1);
		PlayerPrefs.SetInt("Captain Hook", 1);
	}
	/// <summary>
	/// Zeroes the saved indexes, kill and carrot counters, the weapon unlocks and ammo, the
	/// objective progress keys, the store flag and every "&lt;LevelName&gt;Completed" flag. This
	/// makes the next Start begin at world 0, objective 0.
	/// </summary>
	public static void Reset()
	{
		PlayerPrefs.SetInt("ObjectiveIndex", 0);
		PlayerPrefs.SetInt("ObjectiveWorldIndex", 0);
		PlayerPrefs.SetInt("PlayedTutorial", 0);
		PlayerPrefs.SetInt("RabbitsKilled", 0);
		PlayerPrefs.SetInt("DoubleKills", 0);
		PlayerPrefs.SetInt("TripleKills", 0);
		PlayerPrefs.SetInt("CarrotsPicked", 0);

		PlayerPrefs.SetInt("Bunny Western", 0);
		PlayerPrefs.SetInt("NINJAS KILL BILL", 0);
		PlayerPrefs.SetInt("Snow White", 0);
		PlayerPrefs.SetInt("Captain Hook", 0);
		PlayerPrefs.SetInt("Rocket Launcher", 0);
		PlayerPrefs.SetInt("Rocket LauncherAmmoCount", 0);
		PlayerPrefs.SetInt("Grenade Launcher", 0);
		PlayerPrefs.SetInt("Grenade LauncherAmmoCount", 0);
		
		// This runs after the weapon keys are zeroed, so the weapon manager reads the cleared
		// unlocks.
		WeaponManager.Instance.UpdateWeaponActivation();
		
		PlayerPrefs.SetInt("BunnyIslandObjective01", 0);
		PlayerPrefs.SetInt("BunnyIslandObjective02", 0);
		PlayerPrefs.SetInt("WesternObjective01", 0);
		PlayerPrefs.SetInt("WesternObjective03", 0);
		PlayerPrefs.SetInt("SnowWhiteObjective02", 0);
		PlayerPrefs.SetInt("SnowWhiteObjective03", 0);
		PlayerPrefs.SetInt("NinjaObject02", 0);
		PlayerPrefs.SetInt("PirateObj01", 0);
		PlayerPrefs.SetInt("PirateObj02", 0);
		
		PlayerPrefs.SetInt("StoreOpen", 0);
		PlayerPrefs.SetInt("The Bunny ForestCompleted", 0);
		PlayerPrefs.SetInt("Bunny WesternCompleted", 0);
		PlayerPrefs.SetInt("NINJAS KILL BILLCompleted", 0);
		PlayerPrefs.SetInt("Snow WhiteCompleted", 0);
		PlayerPrefs.SetInt("Captain HookCompleted", 
		0);
	}
	void Start () {
		Instance = this;

		// Add an event listener to the built in Event Manager..
		Events.instance.AddListener<ObjectiveCompleteEvent>	(OnObjectiveCompleteEvent);
		Events.instance.AddListener<ObjectiveFailedEvent>	(OnObjectiveFailedEvent);
		
		ClockIcon = (Texture)Resources.Load("UI/ClockIcon");
		Skin = Resources.Load<GUISkin>("skin");
		
		// These three are unlocked on every start, and Reset never clears them.
		PlayerPrefs.SetInt("The Bunny Forest", 1);
		PlayerPrefs.SetInt("Shotgun", 1);
		PlayerPrefs.SetInt("Hand", 1);
		
		Debug.Log("<<<<< Objectives >>>>>");
		// GetInt returns 0 for a missing key, so a new save starts at world 0, objective 0.
		ObjectiveIndex = PlayerPrefs.GetInt("ObjectiveIndex");
		Debug.Log("Objective Index " + ObjectiveIndex);
		
		ObjectiveWorldIndex = PlayerPrefs.GetInt("ObjectiveWorldIndex");
		Debug.Log("World Index " + ObjectiveWorldIndex);
		
		// Only some objectives get a StoreID, and each value used here also appears among the keys
		// Reset sets to zero.
		KillRabbitsObjective killRabbitsObjective = new KillRabbitsObjective("KILL 20 BUNNIES");
		killRabbitsObjective.NumberToKill = 20;
		killRabbitsObjective.StoreID = "BunnyIslandObjective01";
		
		BunnyIslandObjectives.ObjectiveList.Add(killRabbitsObjective);
		
		CollectCarrotsObjective collectCarrotsObjective = new CollectCarrotsObjective("COLLECT 10 CARROTS");
		collectCarrotsObjective.NumberToCollect = 10;
		collectCarrotsObjective.StoreID = "BunnyIslandObjective02";
		
		BunnyIslandObjectives.ObjectiveList.Add(collectCarrotsObjective);	
		
		DestroyCratesObjective destroyCratesObjective = new DestroyCratesObjective("DESTROY 3 CRATES");
		destroyCratesObjective.AmountToAchieve = 3;
		destroyCratesObjective.Description = "FIND AND DESTROY 3 CRATES\nTO UNLOCK A ROCKET LAUNCHER";
		
		BunnyIslandObjectives.ObjectiveList.Add(destroyCratesObjective);	
		
		ScareRabbitsObjective scareRabbitsObjective = new ScareRabbitsObjective("SCARE 3 BUNNIES");
		scareRabbitsObjective.Description = "SCARE 3 BUNNIES\nWITHOUT KILLING ANY OF THEM!";
		scareRabbitsObjective.AmountToAchieve = 3;

		BunnyIslandObjectives.ObjectiveList.Add(scareRabbitsObjective);	
		
		// The first world's LevelToLoad is empty. PLAY on the COMPLETED panel loads the entry at
		// the already incremented world index, which is at least 1, so this entry is never loaded
		// there.
		BunnyIslandObjectives.LevelName		= "The Bunny Forest";
		BunnyIslandObjectives.PlanetToUnlock = "Bunny Western";
		BunnyIslandObjectives.LevelToLoad = string.Empty;
		
		ObjectivesList.Add(BunnyIslandObjectives);

		killRabbitsObjective = new KillRabbitsObjective("KILL 50 RABBITS");
		killRabbitsObjective.NumberToKill=50;
		killRabbitsObjective.StoreID = "WesternObjective01";
		WesternPlanetObjectives.ObjectiveList.Add(killRabbitsObjective);
		
		CollectCarrotsAndKillRabbitsObjective carrotsAndRabbits = new CollectCarrotsAndKillRabbitsObjective("5 BUNNIES / 5 CARROTS");
		carrotsAndRabbits.Description = "KILL 5 BUNNIES \nAND COLLECT 5 CARROTS\nYOU HAVE 60 SECONDS";
		carrotsAndRabbits.NumberToCollect = 5;
		// This objective sets TotalTime to 60 explicitly; the other timed objectives rely on the
		// ObjectiveTimer default of 60.
		carrotsAndRabbits.Timer.Enabled = true;
		carrotsAndRabbits.Timer.TotalTime = 60;
		carrotsAndRabbits.NumberToKill=5;
		WesternPlanetObjectives.ObjectiveList.Add(carrotsAndRabbits);
		
		DoubleKillRabbitsObjective doubleKillRabbitsObjective = new DoubleKillRabbitsObjective("5 DOUBLE KILLS");
		doubleKillRabbitsObjective.AmountToAchieve = 5;
		doubleKillRabbitsObjective.StoreID = "WesternObjective03";
		
		WesternPlanetObjectives.ObjectiveList.Add(doubleKillRabbitsObjective);
		
		WesternPlanetObjectives.LevelName	 		= "Bunny Western";
		WesternPlanetObjectives.PlanetToUnlock 		= "Snow White";
		WesternPlanetObjectives.LevelToLoad = "WesternPlanet";
		ObjectivesList.Add(WesternPlanetObjectives);
		              
		KillRabbitsObjective snowRabbitsKilled = new KillRabbitsObjective("KILL 15 BUNNIES");
		snowRabbitsKilled.NumberToKill = 15;
		snowRabbitsKilled.Description = "KILL 15 BUNNIES \nYOU HAVE 60 SECONDS";
		snowRabbitsKilled.Timer.Enabled = true;
		SnowWhitePlanetObjectives.ObjectiveList.Add(snowRabbitsKilled);
		
		CollectCarrotsObjective snowCarrotsCollected = new CollectCarrotsObjective("COLLECT 20 CARROTS");
		snowCarrotsCollected.NumberToCollect = 20;
		snowCarrotsCollected.StoreID = "SnowWhiteObjective02";
		SnowWhitePlanetObjectives.ObjectiveList.Add(snowCarrotsCollected);
		
		DoubleKillRabbitsObjective doubleKillRabbitsObjectives = new DoubleKillRabbitsObjective("5 DOUBLE KILLS");
		doubleKillRabbitsObjectives.AmountToAchieve = 5;
		doubleKillRabbitsObjectives.StoreID = "SnowWhiteObjective03";
		
		SnowWhitePlanetObjectives.ObjectiveList.Add(doubleKillRabbitsObjectives);
		
		SnowWhitePlanetObjectives.LevelName				= "Snow White";
		SnowWhitePlanetObjectives.PlanetToUnlock		= "NINJAS KILL BILL";
		SnowWhitePlanetObjectives.LevelToLoad = "SnowLand";
		ObjectivesList.Add(SnowWhitePlanetObjectives);
		
		KillRabbitsObjective ninjaRabbitsKilled = new KillRabbitsObjective("KILL 20 BUNNIES"); 
		ninjaRabbitsKilled.NumberToKill = 20;
		ninjaRabbitsKilled.Description = "KILL 20 BUNNIES\nIN 60 SECONDS";
		ninjaRabbitsKilled.Timer.Enabled = true;
		NinjaPlanetObjectives.ObjectiveList.Add(ninjaRabbitsKilled);
		
		KillRabbitsObjective ninjaTotalKills = new KillRabbitsObjective("KILL 100 BUNNIES");
		ninjaTotalKills.NumberToKill = 100;
		ninjaTotalKills.StoreID = "NinjaObject02";			
		NinjaPlanetObjectives.ObjectiveList.Add(ninjaTotalKills);
		
		ScareRabbitsObjective scareTheNinjas = new ScareRabbitsObjective("SCARE 3 NINJAS");
		scareTheNinjas.Description = "SCARE 3 NINJAS\nWITHOUT KILLING ANY OF THEM!\nYOU HAVE 60 SECONDS";
		scareTheNinjas.AmountToAchieve = 3;
		scareTheNinjas.Timer.Enabled = true;
		NinjaPlanetObjectives.ObjectiveList.Add(scareTheNinjas);
		
		TripleKillRabbitsObjective tripleKillRabbitsObjective = new TripleKillRabbitsObjective("GET A TRIPLE KILL");
		tripleKillRabbitsObjective.Description = "3 IN 1\nGET A TRIPLE KILL";
		tripleKillRabbitsObjective.AmountToAchieve = 1;
		NinjaPlanetObjectives.ObjectiveList.Add(tripleKillRabbitsObjective);
		
		NinjaPlanetObjectives.LevelName				= "NINJAS KILL BILL";
		NinjaPlanetObjectives.PlanetToUnlock		= "Captain Hook";
		NinjaPlanetObjectives.LevelToLoad = "NinjaIsland";
		ObjectivesList.Add(NinjaPlanetObjectives);
		
		KillRabbitsObjective pirateRabbitsKilled = new KillRabbitsObjective("KILL 200 BUNNIES"); 
		pirateRabbitsKilled.NumberToKill = 200;
		pirateRabbitsKilled.StoreID = "PirateObj02";
		PiratePlanetObjectives.ObjectiveList.Add(pirateRabbitsKilled);
		
		ScareRabbitsObjective pirateScareRabbits = new ScareRabbitsObjective("SCARE 10 BUNNIES");
		pirateScareRabbits.Description = "SCARE 10 BUNNIES\nWITHOUT KILLING ANY OF THEM!";
		pirateScareRabbits.AmountToAchieve = 10;
		PiratePlanetObjectives.ObjectiveList.Add(pirateScareRabbits);
		
		TripleKillRabbitsObjective pirateTripleKillObjective = new TripleKillRabbitsObjective("GET A TRIPLE KILL");
		pirateTripleKillObjective.Description = "GET A TRIPLE KILL\nYOU HAVE 60 SECONDS!";
		pirateTripleKillObjective.AmountToAchieve = 1;
		pirateTripleKillObjective.Timer.Enabled = true;
		PiratePlanetObjectives.ObjectiveList.Add(pirateTripleKillObjective);
		
		PiratePlanetObjectives.LevelName				= "Captain Hook";
		// An empty PlanetToUnlock marks the last world. Finishing it leads to GAMEFINISHED, and
		// the saved world index is not incremented.
		PiratePlanetObjectives.PlanetToUnlock		= string.Empty;
		PiratePlanetObjectives.LevelToLoad = "Pirates";
		
		ObjectivesList.Add(PiratePlanetObjectives);
		
		// Validate the current level that the player is on.
		PlanetObjectives current = ObjectivesList[ObjectiveWorldIndex];
		// For example, the pirate world has 3 objectives, so a saved index of 3 means nothing is
		// offered and start stays false.
		if (ObjectiveIndex >= current.ObjectiveList.Count)
		{
			Debug.Log("All objectives complete.... YOU HAVE WON THE GAME!!");
		}
		else
		{
			start = true;
			delayUITimer		= 0;
		}
	}
	/// <summary>
	/// Every call first blocks weapons and navigation and turns on objective mode; only the HIDDEN
	/// case turns them back on. Resetting delayUITimer starts the 2-second wait in OnGUI.
	/// </summary>
	private void SetState(State state)
	{
		Debug.Log("Setting state : " + state);
		
		WeaponManager.Instance.Disable("OBJECTIVES " + state.ToString());
		WorldNavigationController.Instance.IsEnabled = false;
		Game.Instance.IsObjectiveMode = true;
		
		this.state = state;
		delayUITimer		= 0;
		
		switch (state)
		{
			case State.HIDDEN:
				WeaponManager.Instance.Enable("TUTORIAL HIDDEN STATE");
				WorldNavigationController.Instance.IsEnabled = true;
				Game.Instance.IsObjectiveMode = false;
				break;
			// The corner box is hidden while the next objective is offered.
			case State.NEXTOBJECTIVE:
				AudioController.Play("Menu_Select");
				drawSmallObjectiveBox = false;
				break;
			// Reset clears the objective's counts and the reference is dropped. RETRY fetches the
			// objective again using ObjectiveIndex, which failing does not change.
			case State.FAILEDOBJECTIVE:
				drawSmallObjectiveBox = false;
				if (m_CurrentObjective != null)
				{
					m_CurrentObjective.Reset();
					m_CurrentObjective = null;
				}
				break;
			// Completion is saved only in PlayerPrefs. The in-memory ObjectiveIndex is left as
			// GetNextObjective clamped it.
			case State.COMPLETED:
				AudioController.Play(Game.Instance.LevelMusic);
				if (m_CurrentObjective != null)
				{
					m_CurrentObjective.Reset();
					m_CurrentObjective = null;
				}
				// Write information to prefs to record that the planet is completed
				PlayerPrefs.SetInt(Game.Instance.LevelName + "Completed", 1);
				
				// and increment the world index state so we know where to start next time we load a new level
				PlayerPrefs.SetInt("ObjectiveWorldIndex", PlayerPrefs.GetInt("ObjectiveWorldIndex") + 1);
				// The next Start then begins the new world at its first objective.
				PlayerPrefs.SetInt("ObjectiveIndex", 0);
				AudioController.Play("HipHip");
				
				Planet.Instance.StartRotation(); // Rotate the planet...
				break;
			case State.GAMEFINISHED:
				AudioController.Play(Game.Instance.LevelMusic);
				break;
		}
	}
	/// <summary>
	/// Nothing is drawn outside the game's GAME state. The corner HUD is drawn before the delay
	/// check, so the running objective stays visible while a panel is held back.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = Skin;
		if (Game.Instance.GetState() == Game.State.GAME)
		{
			if (drawSmallObjectiveBox)
			{
				if (m_CurrentObjective != null)
				{
					GUI.Label(new Rect(970,10,300,120),m_CurrentObjective.Name, "ObjectiveTitle");
					GUI.Label(new Rect(970,60,300,120),m_CurrentObjective.Score, "ObjectiveTitleDark");
					
					m_CurrentObjective.DrawUI();
				}
			}
			// For example, right after SetState the timer is 0, so this returns without drawing
			// any panel until 2 seconds have been added.
			if (state != State.HIDDEN)
			{
				delayUITimer += Time.deltaTime;
				if (delayUITimer < 2.0f)
				{
					return;
				}
			}
			
			// The game-end panel's only button returns to the "Intro" scene.
			if (state == State.GAMEFINISHED)
			{
				GUILayout.BeginArea(new Rect(315 + xoffset,250,750,420));
				GUILayout.Label("BUNNY KILLER", "ObjectiveGreen");
				if (GUILayout.Button("THE END", "ObjectiveButtonRed"))
				{
					// Load intro level after showing the end credits button
					Application.LoadLevel("Intro");
				}
				GUILayout.EndArea();
			}	
			
			if (state == State.FAILEDOBJECTIVE)
			{
				GUILayout.BeginArea(new Rect(315 + xoffset,250,750,420));
				GUILayout.Label("FAILED OBJECTIVE", "ObjectiveGreen");
					
				GUILayout.BeginHorizontal();
					
					if (GUILayout.Button("NOT NOW", "ObjectiveButtonBlack"))
					{
						SetState(State.HIDDEN);
					}
					// The retry reuses the in-memory ObjectiveIndex, which still points at the
					// failed objective. The HIDDEN state does not touch drawSmallObjectiveBox, so
					// the box set just before stays on.
					if (GUILayout.Button("RETRY", "ObjectiveButtonRed"))
					{
						int worldIndex = PlayerPrefs.GetInt("ObjectiveWorldIndex"); // Get the world objectives
						PlanetObjectives currentWorld = ObjectivesList[worldIndex];
						
						m_CurrentObjective = currentWorld.ObjectiveList[ObjectiveIndex];
						m_CurrentObjective.StartObjective();
						drawSmallObjectiveBox = true;
						SetState(State.HIDDEN);
					}
					
				GUILayout.EndHorizontal();

				GUILayout.EndArea();
			}			
			
			if (state == State.COMPLETED)
			{
				GUILayout.BeginArea(new Rect(315 + xoffset,250,750,420));
				GUILayout.Label("NEW PLANET UNLOCKED", "ObjectiveGreen");
					
				GUILayout.BeginHorizontal();
				
					// The player stays on the finished level. Music fades, the planet rotation
					// started in SetState(COMPLETED) stops, and the rabbit spawner, which was
					// disabled when the level finished, is turned back on.
					if (GUILayout.Button("NOT NOW", "ObjectiveButtonBlack"))
					{
						SetState(State.HIDDEN);
						
						AudioController.StopAll(3);
			
						Planet.Instance.StopRotation();
						RabbitSpawner.Enable();
					}
					// SetState(COMPLETED) has already raised the saved world index. For example,
					// finishing Bunny Western moves it from 1 to 2, so this loads "SnowLand".
					if (GUILayout.Button("PLAY", "ObjectiveButtonRed"))
					{
						SetState(State.HIDDEN);
						
						int worldIndex = PlayerPrefs.GetInt("ObjectiveWorldIndex"); // Get the world objectives
						PlanetObjectives currentWorld = ObjectivesList[worldIndex];
						Debug.Log("***** LOADING LEVEL ******* " + currentWorld.LevelToLoad);
						Application.LoadLevel(currentWorld.LevelToLoad);
						Planet.Instance.StopRotation();
					
					}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
			// LoadValue runs on every OnGUI call while the panel is shown, so StoreValue holds the
			// saved progress that decides the PLAY or RESUME label.
			if (state == State.NEXTOBJECTIVE && m_CurrentObjective != null)
			{
				m_CurrentObjective.LoadValue();
				
				GUILayout.BeginArea(new Rect(315 + xoffset,160,750,520));
				GUILayout.Label("NEXT OBJECTIVE", "ObjectiveGreen");
				
				// With no description set, the objective's name is shown instead.
				if (m_CurrentObjective.Description == string.Empty)
				{
					GUILayout.Label(m_CurrentObjective.Name, "ObjectiveDesc");
				}
				else
				{
					GUILayout.Label(m_CurrentObjective.Description, "ObjectiveDesc");
				}
					
				GUILayout.BeginHorizontal();
				
					if (GUILayout.Button("NOT NOW", "ObjectiveButtonBlack"))
					{
						SetState(State.HIDDEN);
					}
					// Offer to resume when progress has been stored
						string str = "PLAY";
					
						if (m_CurrentObjective.StoreValue > 0)
						{
							str = "RESUME";
						}
						if (GUILayout.Button(str, "ObjectiveButtonRed"))
						{
							AudioController.Play("ObjectiveStart");
							m_CurrentObjective.StartObjective();
							SetState(State.HIDDEN);
							drawSmallObjectiveBox = true;
						}
						
				
				GUILayout.EndHorizontal();

				GUILayout.EndArea();	
				
			}
		}
	}
	/// <summary>
	/// The failure panel follows. ObjectiveIndex is not advanced, so RETRY replays the same
	/// objective.
	/// </summary>
	private void OnObjectiveFailedEvent(ObjectiveFailedEvent e)
	{
		SetState(State.FAILEDOBJECTIVE);
	}
	/// <summary>
	/// SetState(NEXTOBJECTIVE) is called first. If another objective follows, the state stays there
	/// with the new objective, and OnGUI offers it after 2 seconds.
	/// </summary>
	private void OnObjectiveCompleteEvent(ObjectiveCompleteEvent e)
	{
		// If this is the third objective in the Bunny Forest we want to unlock the Rocket Launcher
		// and open the Store...
		PlanetObjectives wObj = ObjectivesList[ObjectiveWorldIndex];
		
		AudioController.Play("Music_Sting02");

		SetState(State.NEXTOBJECTIVE);
		
		// ObjectiveIndex is checked before GetNextObjective increments it. In the Bunny Forest,
		// index 2 is the crate objective.
		if (wObj.LevelName == "The Bunny Forest" && ObjectiveIndex == 2)
		{
			// Unlock the Rocket Launcher...
			WeaponManager.Instance.UnlockWeapon("Rocket Launcher");
			PlayerPrefs.SetInt("StoreOpen", 1);
			WeaponManager.Instance.ShowStore();
		}
		// In the ninja world, index 1 is the "KILL 100 BUNNIES" objective, and finishing it
		// unlocks the grenade launcher.
		if (wObj.LevelName == "NINJAS KILL BILL" && ObjectiveIndex == 1)
		{
			WeaponManager.Instance.UnlockWeapon("Grenade Launcher");
		}
		
		Debug.Log("On Objective Complete Event Called " + ObjectiveIndex);
		m_startNext = true;
		// For example, the Bunny Forest has 4 objectives: finishing index 3 makes the index 4,
		// this returns null, "Bunny Western" is unlocked and the state becomes COMPLETED.
		m_CurrentObjective = GetNextObjective();
		if (m_CurrentObjective == null)
		{
			// Level is finished...
			// stop spawning then kill all remaining rabbits...
			RabbitSpawner.Disable();
			
			// Kill the rabbits...
			GameObject[] rabbits = GameObject.FindGameObjectsWithTag("Rabbit");
			
			foreach (GameObject rabbit in rabbits)
			{
				// Every object tagged "Rabbit" is expected to carry a Rabbit component.
				rabbit.GetComponent<Rabbit>().AutoKill();
			}
			if (wObj.PlanetToUnlock == string.Empty)
			{
				SetState(State.GAMEFINISHED);
			}
			else
			{
				Debug.Log("Unlocking Planet - " + wObj.PlanetToUnlock);
				PlayerPrefs.SetInt(wObj.PlanetToUnlock, 1);
				
				SetState(State.COMPLETED);
			}
		}	
	}

	/// <summary>
	/// The index is incremented and saved before any check, so the saved index advances even when
	/// null is returned. The method returns null when the loaded scene is not the saved world, or
	/// when the list is used up; in that case the index is clamped to the count. For example, in
	/// Western a move from index 2 to 3 is clamped to 3 and returns null.
	/// </summary>
	private Objective GetNextObjective()
	{
		ObjectiveIndex++;
		PlayerPrefs.SetInt("ObjectiveIndex", ObjectiveIndex);
		
		int worldIndex = PlayerPrefs.GetInt("ObjectiveWorldIndex"); // Get the world objectives
		PlanetObjectives currentWorld = ObjectivesList[worldIndex];
		
		if (currentWorld.LevelName != Game.Instance.LevelName)
			return null;
		
		if (ObjectiveIndex >= currentWorld.ObjectiveList.Count)
		{
			ObjectiveIndex = currentWorld.ObjectiveList.Count;
			return null;
		}
		return currentWorld.ObjectiveList[ObjectiveIndex];
	}

	/// <summary>
	/// When Game.Instance exists, the method returns early outside the GAME state. When it is null,
	/// Update carries on.
	/// </summary>
	void Update () {
		if (Game.Instance != null)
			if (Game.Instance.GetState() != Game.State.GAME)
				return;
		
		// Weapons are disabled again on every frame while the next objective is offered.
		if (state == State.NEXTOBJECTIVE)
		{
			WeaponManager.Instance.Disable("DISABLE NEXT OBJECTIVE STATE");
		}
		
		// Keys 1 to 3 change the saved world index, objective index and rocket launcher ammo, in the
		// Windows editor only. They take effect in the running game only where values are read
		// back from PlayerPrefs.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				PlayerPrefs.SetInt("ObjectiveWorldIndex", PlayerPrefs.GetInt("ObjectiveWorldIndex") + 1);	
			}
			if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				PlayerPrefs.SetInt("ObjectiveIndex", PlayerPrefs.GetInt("ObjectiveIndex") + 1);	
			}
			if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				PlayerPrefs.SetInt("Rocket Launcher", 1);
				PlayerPrefs.SetInt("Rocket LauncherAmmoCount", 100);
			}
		}
		// After 0.4 s of game time, the objective at the saved world and ObjectiveIndex is
		// offered, but only when the loaded scene's LevelName matches that world. Otherwise the
		// state stays HIDDEN.
		if (start)
		{
			m_Delay += Time.deltaTime;
			if (m_Delay > 0.4f)
			{
				start = false;
				int worldIndex = PlayerPrefs.GetInt("ObjectiveWorldIndex"); // Get the world objectives
				PlanetObjectives currentWorld = ObjectivesList[worldIndex];
				m_CurrentObjective = currentWorld.ObjectiveList[ObjectiveIndex];
				if (currentWorld.LevelName != Game.Instance.LevelName)
					m_CurrentObjective = null;
				if (m_CurrentObjective != null)
				{
					SetState(State.NEXTOBJECTIVE);
				}
			}
		}
		if (m_startNext)
		{
			if (m_Delay >= m_DelayBetweenObjectives)
			{
				m_startNext = false;
				
				m_Delay = 0;
				
			}
		}


		// F5 in the Windows editor wipes saved progress through the static Reset.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetKeyDown(KeyCode.F5))
			{
				Objectives.Reset();	
			}
		}

		// Only a running objective counts down; one that is only offered waits for PLAY.
		if (m_CurrentObjective != null && drawSmallObjectiveBox)
		{
			m_CurrentObjective.Update();	
		}
	}
}

/// <summary>
/// Both events carry no data; listeners react to the event type alone.
/// </summary>
public class ObjectiveCompleteEvent : GameEvent
{
	public ObjectiveCompleteEvent() {}
}

public class ObjectiveFailedEvent : GameEvent
{
	public ObjectiveFailedEvent() {}
}

/// <summary>
/// The timer counts up by Time.deltaTime only while Enabled. When it reaches TotalTime, it sets
/// OutOfTime and starts again from 0, and OutOfTime stays true until Reset. DrawUI shows the time
/// left to two decimals: after 12.5 s of 60 it shows "47.50".
/// </summary>
public class ObjectiveTimer
{
	private float timer 		= 0;
	public bool OutOfTime 		= false;
	public bool Enabled			= false;
	public float TotalTime		= 60.0f;
	
	public void Update()
	{
		if (!Enabled)
			return;
		timer += Time.deltaTime;
		if (timer >= TotalTime)
		{
			OutOfTime = true;
			timer = 0;
		}
	}
	public void Reset()
	{
		timer = 0;
		OutOfTime = false;
	}
	public void DrawUI()
	{
		if (!Enabled)
			return;
		GUI.Box(new Rect(1120,110,84,64),Objectives.ClockIcon,"TimerIcon");
		GUI.Label(new Rect(1160,110,300,120), (TotalTime - timer).ToString("f2"), "Timer");
	}
}

/// <summary>
/// Kills and carrots are each capped at their targets, and either handler completes the objective
/// once both are reached. For example, with targets of 5 and 5, seven kills stay at 5, and the
/// fifth carrot then calls Completed. There is no LoadValue or SaveValue override, so the counts
/// are not kept between runs.
/// </summary>
public class CollectCarrotsAndKillRabbitsObjective : Objective
{
	public int CurrentKilled = 0;
	public int CurrentCount = 0;
	public int NumberToKill 				= 10;
	public int NumberToCollect 				= 10;
	
	public CollectCarrotsAndKillRabbitsObjective(string Name) : base(Name) { }

	public override void Update()
	{
		// The text is rebuilt every frame, for example "CARROTS 3 - BUNNIES 5".
		Score = "CARROTS " + CurrentCount + " - BUNNIES " + CurrentKilled.ToString();
		base.Update();
	}
	public override void StartObjective()
	{
		base.StartObjective();
		
		// The listeners are added at each start and removed again in Failed, Completed and
		// Destroy.
		Events.instance.AddListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
		Events.instance.AddListener<RabbitKilledEvent>(OnRabbitKilled);
	}
	public override void Reset()
	{
		base.Reset();
		CurrentCount = 0;
		CurrentKilled = 0;
	}
	public override void Failed()
	{
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
		Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
		base.Failed();
	}
	public override void Destroy()
	{
		Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
	}

	public override void Completed()
	{
		base.Completed();
		Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
	}
	private void OnRabbitKilled(RabbitKilledEvent e)
	{
		CurrentKilled++;
		
		if (CurrentKilled > NumberToKill)
			CurrentKilled = NumberToKill;
		
		if (CurrentKilled >= NumberToKill && CurrentCount >= NumberToCollect)
		{
			Completed();
		}
	}
	private void OnCarrotPicked(Hand.CarrotPickedEvent e)
	{
		CurrentCount++;
		
		if (CurrentCount > NumberToCollect)
			CurrentCount = NumberToCollect;
		
		if (CurrentKilled >= NumberToKill && CurrentCount >= NumberToCollect)
		{
			Completed();
		}
	}
}
/// <summary>
/// Progress is kept between runs through StoreValue. The count is not capped, and reaching
/// NumberToCollect calls Completed.
/// </summary>
public class CollectCarrotsObjective : Objective
{
	public int CurrentCount = 0;
	public int NumberToCollect 				= 10;

	public CollectCarrotsObjective(string Name) : base(Name){ }
	
	public override void Reset()
	{
		base.Reset();	
		CurrentCount 		= 0;
	}
	/// <summary>
	/// base.LoadValue runs first, so StoreValue is filled before it is copied into CurrentCount.
	/// </summary>
	public override void LoadValue()
	{
		base.LoadValue();
		CurrentCount = StoreValue;
	}
	/// <summary>
	/// StoreValue is assigned before base.SaveValue runs, so the base class writes the current
	/// count.
	/// </summary>
	public override void SaveValue()
	{
		StoreValue = CurrentCount;
		base.SaveValue();
	}
	public override void Update()
	{
		// Only the score text is set here, for example "4 / 10"; the base Update is not called.
		Score = CurrentCount + " / " + NumberToCollect;
	}
	public override void StartObjective()
	{
		base.StartObjective();
		
		Events.instance.AddListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
	}
	public override void Destroy()
	{
		Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
	}
	public override void Failed()
	{
		base.Failed();
		Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
	}
	public override void Completed()
	{
		base.Completed();
		Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
	}
	private void OnCarrotPicked(Hand.CarrotPickedEvent e)
	{
		CurrentCount++;
		
		if (CurrentCount >= NumberToCollect)
		{
			Completed();
		}
	}
}
