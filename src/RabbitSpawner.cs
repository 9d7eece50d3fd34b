/*
 * Spawns rabbits at this object's position on a random timer and parents each one to the object
 * tagged Planet. Spawning continues only while a static count shared by all spawners stays below
 * MaxRabbitsInLevel. Other code adjusts that count through AddRabbit, RemoveRabbit and
 * ResetRabbitCount, and can switch all spawning off or on through Disable and Enable.
 */
using UnityEngine;

public class RabbitSpawner : MonoBehaviour {
	
	static public int MaxRabbitsInLevel = 12;
	
	/// <summary>
	/// Static, so every spawner shares one count and one limit check.
	/// </summary>
	static private int CurrentRabbitsInLevel;
	
	private float timer;
	private float rndTimer;
	
	private GameObject planet;
	
	static private bool  Enabled = true;
	
	public static RabbitSpawner Instance;
	
	public GameObject Parent;
	
	private GameObject DefaultRabbit;
	
	public static void ResetRabbitCount(){
		Debug.Log("Resetting Rabbit Count");
		CurrentRabbitsInLevel = 0;
	}
	
	public static void AddRabbit(){
		CurrentRabbitsInLevel++;
		Debug.Log("Adding Rabbit " + CurrentRabbitsInLevel);
	}
	
	public static void Disable(){
		Enabled = false;
		Debug.Log("Disabling Rabbit Spawing");
	}
	
	public static void Enable(){
		Debug.Log("Enabling Rabbit Spawing");
		Enabled = true;	
	}
	
	public static void RemoveRabbit(){
		CurrentRabbitsInLevel--;
		Debug.Log("Removing Rabbit " + CurrentRabbitsInLevel);
	}
	
	void Start () {
		Instance = this;
		// The first spawn waits 2 to 5 seconds and later waits are 3 to 29 seconds, because the
		// int overload excludes its upper bound.
		rndTimer = Random.Range(2, 6);
		DefaultRabbit = Resources.Load<GameObject>("Rabbit/RabbitBase");
	}
	
	void OnDestroy(){
	}
	
	void Update () {
		if(Enabled){
		
		timer += Time.deltaTime;
			
			Debug.Log(CurrentRabbitsInLevel);
		
		if((timer > rndTimer) && (CurrentRabbitsInLevel < MaxRabbitsInLevel)){
			rndTimer = Random.Range(3, 30);
			timer = 0;
			
			GameObject prefab = null;
			
			CurrentRabbitsInLevel++;
			
            if (Game.Instance != null){
                prefab = Game.Instance.GetRabbitToSpawn();
            } else {
                prefab = DefaultRabbit;
            }
			
			var rabbitobj = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			var parent = GameObject.FindGameObjectWithTag("Planet");
			rabbitobj.transform.parent = parent.transform;
		}
		}
	}
}
