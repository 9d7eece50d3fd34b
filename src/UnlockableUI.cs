/*
 * Writes a given name into the TextMesh on UnlockText.
 */
using UnityEngine;

public class UnlockableUI : MonoBehaviour {

	public GameObject UnlockText;
	
	void Start () {
	
	}
	
	public void SetUnlockText(string name){
		var text = (TextMesh)UnlockText.GetComponent(typeof(TextMesh));
		text.text = name;
	}
	
	void Update () {
	
	}
}
