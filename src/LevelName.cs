using UnityEngine;

public class LevelName : MonoBehaviour 
{

	public GameObject LevelNameText;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Throws if LevelNameText has no TextMesh.
	/// </summary>
	public void SetLevelName(string name)
	{
		TextMesh text = (TextMesh) LevelNameText.GetComponent(typeof(TextMesh));
		text.text = name;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
