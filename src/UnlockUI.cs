using UnityEngine;

/// <summary>
/// Static flag set from weapon code; the next Update shows UIRoot and clears it so it fires once.
/// </summary>
public class UnlockUI : MonoBehaviour {
    public GameObject UIRoot;
    public static bool Show = false;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Show) {
            UIRoot.gameObject.SetActive(true);
            Show = false;
        }
	}
}
