/*
 * Holds per-level settings set in the inspector: a name, a random seed and a list of scatter
 * objects, each pairing a GameObject with an integer density.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlanetLevel : MonoBehaviour 
{
    [System.Serializable]
    public class ScatterObject {
        public GameObject Object;
        public int Density;
    }

	public string Name;	
	public int RandomSeed = 0;
	public List<ScatterObject> ScatterObjects = new List<ScatterObject>();

	// Use this for initialization
	void Start () 
	{
		switch (LevelNumber)
		{
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Static, so one value is shared by every instance and persists across scene loads.
	/// </summary>
	public static int LevelNumber = 1;
}
