/*
 * Empty behaviour: Start and Update do nothing.
 */
using UnityEngine;

public class CrateExplosion : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
