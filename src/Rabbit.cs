/*
 * Runs one rabbit as a state machine that moves it over a sphere around the world origin. It
 * wanders with random turns, flees faster while scared, circles slowly while being stroked, or
 * follows a great-circle path while navigating. Its public methods change its state or health, and
 * scares and deaths raise RabbitScaredEvent and RabbitKilledEvent. Intro rabbits skip random turns
 * and raise neither event, and when killed they hide their mesh instead of destroying their parent
 * object.
 */
using UnityEngine;

public class Rabbit : MonoBehaviour 
{
	public bool IsIntroBunny = false;
	private float               Health = 100;
	/// <summary>
	/// Degrees per second passed to RotateAround. Start multiplies it by a random 1 to 2, so the
	/// default 0.005 ends between 0.005 and 0.01.
	/// </summary>
	public float 				Speed = 0.005f;	
	private RabbitState	        State = RabbitState.WANDERING;
	private float               rndTimer = 2;
	private Vector2             StartRotation = new Vector2(0,360);
	public Animator             RabbitAnimator;
	/// <summary>
	/// Update acts on WANDERING, BEINGLOVED, NAVIGATING and SCARED. AUTOKILL gets nothing there.
	/// </summary>
	public enum RabbitState { WANDERING, BEINGLOVED, NAVIGATING, SCARED, AUTOKILL };
	private float               timer = 0;
	private GameObject          ExplosionRadius;
	public  AudioClip           RabbitScream;
	public  GameObject          RabbitMesh;
	public  Material            RabbitMaterial, ScaredMaterial;
	private GameObject			Audio3DPrefab;
	private GameObject			m_planet;
	public GameObject 			RabbitGib;
	public float 				DecaySpeed = 1.0f;
	public ParticleSystem       BloodSplat;
	/// <summary>
	/// Seconds spent being loved or scared. Entering BEINGLOVED clears it, and so does a first
	/// scare.
	/// </summary>
	private float               scaredTimer = 0;
	private bool                isScared = false;
	private float 				AutoKillTimer = 0.5f;
	private float				AutoDeathTimer = 0;
	private bool				IsAutoKill = false;
	private ParticleSystem      BunnyLoveParticlesPrefab = null;
	/// <summary>
	/// Navigation path: the total angle in degrees between the start and target directions, the
	/// angle covered so far, and the unit axis turned around.
	/// </summary>
	private float				totalRotation = 0;
	private float 				currentRotation = 0;
	private Vector3				rotationAxis;
	private Vector3				startPosition;
	private Vector3				targetPosition;
	private Vector3				planetCentre;
	private ParticleSystem		bunnyLoveParticles;
	public bool IsDead = false;

	/// <summary>
	/// Schedules a Kill. Update adds frame time to AutoDeathTimer and clears the flag before
	/// calling Kill, so the kill happens once.
	/// </summary>
	public void AutoKill()
	{
		AutoKillTimer = Random.Range(9.5f,2.0f);
		IsAutoKill = true;
	}

	public void SetState(RabbitState state)
	{
		// Re-entering the current state returns early, so the stroke sound and love particles are
		// not duplicated.
		if (state == State)
		{
			return;
		}

		State = state;

		switch (state)
		{
		case RabbitState.WANDERING:
			break;
		// Stroking slows the animation, clears any scare, restarts the shared timer and parents
		// love particles to the rabbit; SetNotInLove destroys them.
		case RabbitState.BEINGLOVED:
			if (RabbitAnimator != null) RabbitAnimator.speed = 0.8f;
			AudioController.Play("StrokeRabbit");
			SetNotScared();
			scaredTimer = 0;
			bunnyLoveParticles = (ParticleSystem)Instantiate(BunnyLoveParticlesPrefab);
			bunnyLoveParticles.transform.position = transform.position;
			bunnyLoveParticles.transform.parent = transform;
			break;
		case RabbitState.NAVIGATING:
			break;
		}
	}

	/// <summary>
	/// Both points are taken relative to planetCentre. The dot product of their unit directions
	/// gives the angle through acos, and the cross product gives the axis. For example, directions
	/// 90 degrees apart give cosine 0, totalRotation 90 and an axis perpendicular to both.
	/// </summary>
	public void NavigateToPosition(Vector3 targetPosition)
	{
		startPosition = transform.position - planetCentre;
		targetPosition = targetPosition - planetCentre;

		Vector3  fromVector = Vector3.Normalize(startPosition);
		Vector3  toVector   = Vector3.Normalize(targetPosition);
		
		float    cosine = Vector3.Dot(fromVector, toVector);        
		float    angleRadians    = Mathf.Acos(cosine); 
		
		totalRotation = angleRadians * Mathf.Rad2Deg;
		currentRotation = 0;
		
		rotationAxis = Vector3.Cross(fromVector, toVector);  
		rotationAxis = Vector3.Normalize(rotationAxis);
	}

	private void UpdateNavigating()
	{
		Vector3 from = transform.position - planetCentre;
		Vector3 fromVector = Vector3.Normalize(from);
		planetCentre = Planet.Instance.gameObject.transform.position;
		
		if (currentRotation < totalRotation)
		{
			currentRotation += Time.deltaTime * Speed;
		}

		Quaternion   rotation = Quaternion.AngleAxis(currentRotation, rotationAxis);
		Vector3       newVector = rotation * startPosition;
		
		gameObject.transform.position = newVector + planetCentre;
		
		// The axis crossed with the outward direction is the tangent of the path, so the rabbit
		// faces along its travel.
		Vector3 upVector = Vector3.Cross(rotationAxis, fromVector);
		upVector = Vector3.Normalize(upVector);
		
		gameObject.transform.forward = upVector;
	}

	public void TakeDamage(float damage)
	{
		Health -= damage;

		if (Health <= 0)
		{
			Kill();
		}
		else
		{
			Instantiate(BloodSplat, gameObject.transform.position, gameObject.transform.localRotation);
		}
	}
	
	/// <summary>
	/// Loads prefabs from Resources, gives non-intro rabbits a random heading, and rolls a
	/// per-rabbit speed and first turn interval.
	/// </summary>
	void Start () 
	{
		ExplosionRadius = (GameObject)Resources.Load("Explosion", typeof(GameObject));
		Audio3DPrefab   = Resources.Load<GameObject>("Prefab/3DAudio");

		if (IsIntroBunny == false)
		{
			gameObject.transform.Rotate(0,360  * Random.value,0);
			transform.Rotate(0, Random.Range(StartRotation.x, StartRotation.y), 0);
		}
		
		Speed = Random.Range(1.0f,2.0f) * Speed;
		rndTimer = Random.Range(2,10);

		m_planet = GameObject.Find("Planet");

		BunnyLoveParticlesPrefab = (ParticleSystem)Resources.Load("Particles/BunnyLove", typeof(ParticleSystem));
	}

	/// <summary>
	/// A rabbit being loved first returns to WANDERING, which removes its love particles. Only the
	/// first scare of a live, non-intro rabbit raises the event, plays the scream, swaps in the
	/// scared material and turns it away.
	/// </summary>
	public void SetScared(Vector3 position)
	{
		// Checked before the state becomes SCARED below.
		if (State ==  RabbitState.BEINGLOVED)
		{
			SetNotInLove();
		}
		if (RabbitAnimator != null) RabbitAnimator.speed= 1.2f;

		SetState(RabbitState.SCARED);

		if (IsIntroBunny)
		{
			isScared = true;
			return;
		}

		if (isScared == false && Health > 0)
		{
			Events.instance.Raise(new RabbitScaredEvent());
		
			isScared = true;
			Debug.Log("*****  Setting rabbit scared");

			if (Audio3DPrefab != null)
			{
				GameObject audioPrefab = (GameObject)Instantiate(Audio3DPrefab, transform.position, transform.rotation);
				audioPrefab.audio.clip = RabbitScream;
				audioPrefab.audio.pitch = Random.Range(1f,1.4f);
				audioPrefab.transform.parent = transform;
				audioPrefab.GetComponent<AutoDestroy>().LifeTimer = RabbitScream.length;
				audioPrefab.audio.Play();
			}
			
			scaredTimer = 0;
			Vector3 rotation = transform.position - position;
			rotation.Normalize();

			if (ScaredMaterial != null)
			{
				Debug.Log("*****  Apply Scared Material *****");
				RabbitMesh.renderer.sharedMaterial = ScaredMaterial;
			}

			// Only the y component of the direction away from the source is used: a y of 0.5 turns
			// the rabbit -180 degrees about its local up axis.
			transform.Rotate(Vector3.Scale(new Vector3(0,360,0), -rotation) );
		}
	}

	/// <summary>
	/// Spawns the explosion, gibs parented to the planet and blood, and adds a screen blood effect
	/// when the main camera is within 6 units. It then raises the killed event carrying this rabbit
	/// before its parent object is destroyed.
	/// </summary>
	public void Kill()
	{
		IsDead = true;

		if (RabbitSpawner.Instance != null)
		{
			RabbitSpawner.RemoveRabbit();
		}

		Instantiate(ExplosionRadius, gameObject.transform.position, gameObject.transform.localRotation);

		GameObject rabbitGibs = Instantiate(RabbitGib, gameObject.transform.position, gameObject.transform.localRotation) as GameObject;
		rabbitGibs.transform.parent = m_planet.transform;


		Instantiate(BloodSplat, gameObject.transform.position, gameObject.transform.localRotation);

		// is the camera close enough :) ?
		float distanceToCamera = Vector3.Distance(Camera.main.transform.position, transform.position);
		if (distanceToCamera < 6)
		{
			ScreenBloodFX bloodFX = (ScreenBloodFX)FindObjectOfType(typeof(ScreenBloodFX));
			if (bloodFX != null)
			{
				bloodFX.CreateEffect();
			}
		}

		if (IsIntroBunny)
		{
			RabbitMesh.SetActive(false);
		}
		else
		{
			RabbitKilledEvent e = new RabbitKilledEvent();
			e.Rabbit = this;
			Events.instance.Raise(e);

			Destroy(transform.parent.gameObject);
		}
	}

	private void SetNotScared()
	{
		if (isScared)
		{
			isScared = false;
			RabbitMesh.renderer.sharedMaterial = RabbitMaterial;
			RabbitAnimator.speed = 1;
		}
	}

	private void SetNotInLove()
	{
		Destroy(bunnyLoveParticles.gameObject);
		RabbitAnimator.speed = 1;
		SetState(RabbitState.WANDERING);
	}

	/// <summary>
	/// The blocks are separate ifs, so a state change in one is seen by later blocks in the same
	/// frame. A rabbit leaving BEINGLOVED after 4 seconds also wanders that frame.
	/// </summary>
	void Update () 
	{
		if (IsAutoKill)
		{
			AutoDeathTimer += Time.deltaTime;
			if (AutoDeathTimer >= AutoKillTimer)
			{
				IsAutoKill = false;
				Kill();
			}
		}

		if (State == RabbitState.BEINGLOVED)
		{
			scaredTimer += Time.deltaTime;

			if (scaredTimer > 4)
			{
				SetNotInLove();
			}

			// Movement is rotation about the world origin around the rabbit's right axis. The
			// multiplier sets the pace: 0.3 while loved, 1 wandering, 4 scared, and 2 for a scared
			// intro rabbit.
			transform.RotateAround(Vector3.zero, transform.right, Speed * 0.3f  * Time.deltaTime);
		}

		if (State == RabbitState.WANDERING)
		{
			timer += Time.deltaTime;
			if (timer >= rndTimer && IsIntroBunny == false)
			{
				timer = 0;
				rndTimer = Random.Range(2,10);
				transform.Rotate(0, Random.Range(-80 ,80 ) , 0);
			}

			transform.RotateAround(Vector3.zero, transform.right, Speed  * Time.deltaTime);
		}

		if (State == RabbitState.NAVIGATING)
		{
			UpdateNavigating();
		}

		if (State == RabbitState.SCARED)
		{
			scaredTimer += Time.deltaTime;

			if (Camera.main != null)
			{
				float dist = (Camera.main.transform.position - gameObject.transform.position).magnitude;
				// A scare ends only after more than 5 seconds with the main camera over 9 units
				// away; with no main camera the rabbit stays scared.
				if (dist > 9 && scaredTimer > 5)
				{
					SetNotScared();
					SetState(RabbitState.WANDERING);
				}
			}

			if (IsIntroBunny == false)
			{
				transform.RotateAround(Vector3.zero, transform.right, Speed * 4.0f  * Time.deltaTime);
			}
			else
			{
				transform.RotateAround(Vector3.zero, transform.right, Speed * 2.0f  * Time.deltaTime);
			}
		}
	}
}
