using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class HSController : MonoBehaviour
{
	public GameObject _TextMesh;
	private string secretKey = "mySecretKey";
	public string addScoreURL = "http://scores.example/BunnyKiller/Score.php?";
	public string highscoreURL = "http://scores.example/BunnyKiller/Display.php";

	void Start() 
	{
		StartCoroutine( GetScores() );
	}

	/// <summary>
	/// Returns the MD5 as lowercase hex. Each byte becomes two digits, so 0x0A gives "0a", and 16
	/// bytes give 32 characters, leaving the final PadLeft without effect.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	public IEnumerator PostScores( string name, int score, string deviceID )
	{
		Debug.Log( "Posting scores" );
		
		//This connects to a server side php script that will add the name and score to a MySQL DB.
		// Supply it with a string representing the players name and the players score.
		string hash = Md5Sum(name + score + secretKey);
		
		// The hash is computed over the raw name, the score as decimal text and the key, in that
		// order. The URL carries the escaped name.
		string post_url = addScoreURL + "Name=" + WWW.EscapeURL(name) + "&DeviceID=" + deviceID + "&Score=" + score + "&hash=" + hash;
		
		Debug.Log( post_url );
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		if (hs_post.error != null)
		{
			print("There was an error posting the high score: " + hs_post.error);
		}
		
		// The two-second wait delays completion for any caller yielding on this coroutine.
		yield return new WaitForSeconds( 2.0f );
	}

	// Get the scores from the MySQL DB to display in a GUIText.
	// remember to use StartCoroutine when calling this function!
	IEnumerator GetScores()
	{
		gameObject.guiText.text = "Loading Scores";
		WWW hs_get = new WWW(highscoreURL);
		yield return hs_get;

		// On error the "Loading Scores" text stays. On success the same text goes to both the
		// TextMesh and this object's GUIText.
		if (hs_get.error != null)
		{
			print("There was an error getting the high score: " + hs_get.error);
		}
		else
		{
			TextMesh tm = (TextMesh)_TextMesh.GetComponent(typeof(TextMesh));
			tm.text = hs_get.text;
			gameObject.guiText.text = hs_get.text;
		}
	}
}
