using UnityEngine;

/// <summary>
/// Swaps between three materials to blink; once scared the blink loop stops and never resumes.
/// </summary>
public class IntroBunny : MonoBehaviour {

	public Material BaseMaterial;
	public Material BlinkMaterial;
	public Material ScaredMaterial;
	public AudioClip RabbitScream;
	public GameObject BloodFX;

	float timer;

	//how many seconds we wait to flash/blink
	float nextblinkTime = 0.3f;
	public float MinHoldTime = 0.2f;//flash only a bit
	public float MaxWaitTime = 3;//wait some number of seconds forward

	private bool Scared = false;

	public static IntroBunny Instance;

	
	void Start () 
	{
		// The last one started wins; other scripts reach the bunny through this static.
		Instance = this;
	}

	public void SetScared()
	{
		Scared = true;
		gameObject.renderer.material = ScaredMaterial;
		audio.Play();
	}

	public void SetDead()
	{
		BloodFX.SetActive(true);
	}


	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		//check to see if we're supposed to blink right now
		if(timer > nextblinkTime && !Scared)
		{
			gameObject.renderer.material = BlinkMaterial;

			//see if we're also supposed to turn off the blinking
			if(timer > (nextblinkTime + MinHoldTime))
			{
				gameObject.renderer.material = BaseMaterial;
				// After the first blink the wait is between 1 and MaxWaitTime seconds; the initial
				// 0.3 applies only once.
				nextblinkTime = Random.Range(1,MaxWaitTime);
				timer = 0;
			}
		}

	}
}
