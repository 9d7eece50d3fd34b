/*
 * Shows the rabbit kill count on this object's TextMesh and keeps it in PlayerPrefs under
 * RabbitsKilled. Start registers for RabbitKilledEvent and shows the saved count. Each event adds
 * one, saves the count and redraws it, and OnDestroy unregisters the listener.
 */
using UnityEngine;

public class BunnyKilledScore : MonoBehaviour {
	
	
	public static BunnyKilledScore	Instance;

	void Start () {
		
		// Listen for rabbit kills.
		Events.instance.AddListener<RabbitKilledEvent>(OnRabbitKilled);
		
		int rabbitsKilled = PlayerPrefs.GetInt("RabbitsKilled");
		
		GetComponent<TextMesh>().text = rabbitsKilled + "";
		
	}
	
	void OnDestroy()
	{
		// Stop listening for rabbit kills.
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
	}
	
	public void SetScore(int score)
	{
		if(score < 10)
		{
			GetComponent<TextMesh>().text = "0" + score;
		}
		else
		{
			GetComponent<TextMesh>().text = score + "";
		}
	}
	
	void OnRabbitKilled(RabbitKilledEvent e)
	{
		int rabbitsKilled = PlayerPrefs.GetInt("RabbitsKilled") + 1;
		
		PlayerPrefs.SetInt("RabbitsKilled", rabbitsKilled);
		
		// Below ten a leading zero is added, so 7 becomes 07.
		if(rabbitsKilled < 10)
		{
			GetComponent<TextMesh>().text = "0" + rabbitsKilled;
		}
		else
		{
			GetComponent<TextMesh>().text = rabbitsKilled + "";
		}
	}
	
	void Update () {
	
	}
}
