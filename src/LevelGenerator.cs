using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour 
{

	public static LevelGenerator Instance;
	public GameObject RabbitPrefab;
	public GameObject ZombiePrefab;
	private GameObject RabbitSpawnerGameObject;
	public GameObject PlanetMesh;

	//How many carrots do we grow
	public GameObject CarrotPrefab;
	public int CarrotSpawnCount = 20;

	//Create crates randomly on the map that knock zombies up
	public GameObject PhysicsCube;
	
	//Range for scaling of new objects I.E. flowers and maybe destructable structures
	public Vector2 RandomScale = new Vector2(1,1);
	//How many flowers we want to create
	public int Instances = 10;
	
	//array of prefabs we'll use as flowers for the world
	public List<GameObject> Spawn = new List<GameObject>();

	List<GameObject> CreatedObject = new List<GameObject>();
	
	//base variables for procedural world generation
	float PlanetRadius= 1f;
	int RabbitSpawnerCount = 10;
	public int InitialRabbitSpawnCount = 10;
	public int CrateSpawnCount = 3;
	
	
	public static  List<RaycastHit> RandomPositions = new List<RaycastHit>();

	/// <summary>
	/// Placement raycasts hit whatever colliders exist now, so the planet mesh must already have
	/// its collider.
	/// </summary>
	void Start () 
	{
		RandomPositions = GetRandomPlacements(50);
		RabbitSpawnerGameObject = (GameObject)Resources.Load("RabbitSpawner/RabbitSpawner");

		Instance = this;
		// Range(1,1) always gives 1, so the radius is fixed.
		PlanetRadius = Random.Range(1.0f,1.0f);
		// Resets the static rabbit state before any rabbits are generated and counted.
		RabbitSpawner.Enable();
		RabbitSpawner.ResetRabbitCount();
		GeneratePlanet(PlanetRadius, 1, InitialRabbitSpawnCount, RabbitSpawnerCount);
	}

	//this function retrieves a random placement on a sphere, it stores a list to all of these points
	private List<RaycastHit> GetRandomPlacements(int count)
	{
		List<RaycastHit> ListObj = new List<RaycastHit>();
		for(int i = 0; i < count; i ++)
		{
			Vector3 randNormal = new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f));
			randNormal.Normalize();
			Vector3 pos = Vector3.Scale(new Vector3(30f,30f,30f),randNormal);
			//raycast from outside the sphere to its origin, not the best approach, but gets the point done
			RaycastHit hit;
			Vector3 direction = Vector3.zero - pos;
			if(Physics.Raycast(pos,Vector3.Normalize(direction),out hit))
			{
				ListObj.Add(hit);
			}
		}
		return ListObj;
	}
	
	//this is a function that is mean to spawn rabbits.  good luck rabbits.
	private void GenerateRabbits(GameObject Rabbit, int count)
	{
		List<RaycastHit> ListObj = GetRandomPlacements(count); 
		for(int i = 0; i < ListObj.Count; i ++)
		{
			GameObject rabbit = (GameObject)Instantiate(Rabbit);
			// Counted once per placed rabbit, so the count matches only rabbits that found a
			// surface.
			RabbitSpawner.AddRabbit();
			rabbit.transform.position = ListObj[i].point;
			rabbit.transform.localRotation = Quaternion.FromToRotation(Vector3.up,ListObj[i].normal);
			rabbit.transform.parent = gameObject.transform;
			// Kept inactive until GeneratePlanet has placed everything, so new objects don't react
			// during generation.
			rabbit.SetActive(false);
			CreatedObject.Add (rabbit);
		}
	}
	
	//Random crates around the world that knock shit up
	public void GeneratePhysicsCubes(int count)
	{
		List<RaycastHit> ListObj = GetRandomPlacements(count); 

		float HoverValue = 2.2f;
		
		for(int i = 0; i < ListObj.Count; i ++)
		{
			// Raised 2.2 units along the surface normal so the crate drops onto the ground.
			GameObject CubeObj = (GameObject)Instantiate(PhysicsCube,ListObj[i].point + Vector3.Scale(ListObj[i].normal,new Vector3(HoverValue,HoverValue,HoverValue)),Quaternion.FromToRotation(Vector3.up,ListObj[i].normal));
			CubeObj.transform.parent = gameObject.transform;
			CubeObj.SetActive(false);
			CreatedObject.Add (CubeObj);
		}
	}
	
	//this gets random rabbit spawners placed around the world.  these make more rabbits over time.
	private void GenerateRabbitSpawners(int count)
	{
		List<RaycastHit> ListObj = GetRandomPlacements(count); 
			
		float HoverValue = 0.0f;
		
		for(int i = 0; i < ListObj.Count; i ++)
		{
			GameObject spawnerObj = (GameObject)Instantiate(RabbitSpawnerGameObject,ListObj[i].point + Vector3.Scale(ListObj[i].normal,new Vector3(HoverValue,HoverValue,HoverValue)),Quaternion.FromToRotation(Vector3.up,ListObj[i].normal));
			spawnerObj.transform.parent = gameObject.transform;
			spawnerObj.SetActive(false);
			CreatedObject.Add (spawnerObj);
		}
	}
	
	//this gets random carrots placed around the world.
	private void GenerateCarrots(int count)
	{
		List<RaycastHit> ListObj = GetRandomPlacements(count); 
		for(int i = 0; i < ListObj.Count; i ++)
		{
			// LookRotation points the carrot's forward axis along the normal, unlike crates which
			// use the up axis.
			GameObject CarrotObj = (GameObject)Instantiate(CarrotPrefab,ListObj[i].point,Quaternion.LookRotation(ListObj[i].normal));
			CarrotObj.transform.Rotate(Random.Range(-10,10),Random.Range(-10,10),Random.Range(-360,360),Space.World);
			CarrotObj.transform.parent = gameObject.transform;
			CarrotObj.SetActive(false);
			CreatedObject.Add (CarrotObj);
		}
	}
	
	//this is just to add random colorful flowers randomly around the world to easily identify when the world is being generated on the horizon
	private void GenerateFlowers(int count, Vector2 size)
	{
		List<RaycastHit> ListObj = GetRandomPlacements(count); 
		for(int i = 0; i < ListObj.Count; i ++)
		{

			// Range with int bounds excludes the upper bound, so every index is valid; an empty
			// Spawn list throws here.
			int index = Random.Range(0, Spawn.Count);
			GameObject FlowerObj = (GameObject)Instantiate(Spawn[index],ListObj[i].point,Quaternion.LookRotation(ListObj[i].normal));
			//get a random scale member and use it to scale the flower
			float scale = Random.Range(size.x, size.y);
			FlowerObj.transform.Rotate(Random.Range(-10,10),Random.Range(-10,10),Random.Range(-360,360),Space.World);
			FlowerObj.isStatic = true;
			FlowerObj.transform.localScale = new Vector3(scale,scale,scale);
			FlowerObj.transform.parent = gameObject.transform;
			FlowerObj.SetActive(false);
			CreatedObject.Add (FlowerObj);
		}
	}

	/// <summary>
	/// Unlike GeneratePhysicsCubes, crates here are active at once and untracked, so they can be
	/// spawned mid-game.
	/// </summary>
	public void SpawnCrates(int count)
	{
		List<RaycastHit> ListObj = GetRandomPlacements(count); 
		
		float HoverValue = 2.2f;
		
		for(int i = 0; i < ListObj.Count; i ++)
		{
			GameObject CubeObj = (GameObject)Instantiate(PhysicsCube,ListObj[i].point + Vector3.Scale(ListObj[i].normal,new Vector3(HoverValue,HoverValue,HoverValue)),Quaternion.FromToRotation(Vector3.up,ListObj[i].normal));
			CubeObj.transform.parent = gameObject.transform;
		}
	}
	
	
	//this function can be used to create a new level in a planet
	public void GeneratePlanet(float Radius, int RandomSeed, int RabbitCount, int RabbitSpawnersCount)
	{
		GenerateFlowers(Instances,new Vector2(0.4f,0.6f));
		GenerateRabbitSpawners(RabbitSpawnersCount);
		GenerateRabbits(RabbitPrefab,RabbitCount);
		GeneratePhysicsCubes(CrateSpawnCount);
		GenerateCarrots(CarrotSpawnCount);
		// Activates every object tracked so far, including ones from earlier calls.
		foreach(GameObject obj in CreatedObject)
		{
			obj.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
