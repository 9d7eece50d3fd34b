/*
 * Once the object has existed for more than 4 seconds, turns on its first two children a single
 * time.
 */
using UnityEngine;

public class UIScript : MonoBehaviour {
	private float displayTimer;
	private bool isVisible;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		displayTimer += Time.deltaTime;
		// isVisible latches, so the children are activated only once.
		if (displayTimer > 4 && !isVisible)
		{
			isVisible = true;
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).gameObject.SetActive(true);
		}
	}
}
