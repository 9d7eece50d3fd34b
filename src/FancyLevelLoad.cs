using UnityEngine;

/// <summary>
/// The LoadingScreen scene's component: when that scene starts it loads the level named in
/// LevelName.
/// </summary>
public class FancyLevelLoad : MonoBehaviour {

	public static string LevelName;

	void Start () {
		Application.LoadLevel(LevelName);
	}
}
