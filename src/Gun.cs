/*
 * Fires bullets or rockets from the game camera toward touches and mouse clicks. Update advances
 * cooldown timers only while time is running. A touch fires in the current mode, the left mouse
 * button fires a bullet and the right mouse button fires a rocket. Bullets are instant raycasts
 * whose effect FireBullet picks by the tag of whatever was hit; rockets are spawned objects. The
 * WEAPON button in OnGUI toggles touch between rocket and bullet mode.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{  
	public Camera GameCamera;
	float timer = 0.0f;
	public float FireDelay = 0.2f;
	public float SecondaryFireDelay = 0.2f;
	
	/// <summary>
	/// Shared by touch and left-mouse fire, so together they obey one FireDelay; ShootTimer2 limits
	/// right-mouse rockets separately.
	/// </summary>
	float ShootTimer = 0.0f;
	float ShootTimer2 = 0.0f;
	
	public ParticleSystem BulletHitGround;
	public ParticleSystem MetalSpark;
	public ParticleSystem BloodSplat;
	public ParticleSystem RocketExplosion;
	
	public GameObject RabbitGib;
	
	public GameObject Rocket;
	
	bool rocketmode = true;

	void Start()
	{ }
	
	private void FireRocket( Vector3 position, Vector3 direction )
	{
		Instantiate( Rocket, position, Quaternion.LookRotation( direction ) );
	}
	
	/// <summary>
	/// With a hit, the rocket starts at a world-space offset of (-1,-1,0) from the camera and aims
	/// at the hit point; with no collider it starts at position and flies along direction.
	/// </summary>
	private void FireRocket( Vector3 position, Vector3 direction, RaycastHit hit )
	{
		if( hit.collider != null )
		{
			Vector3 newOrigin = GameCamera.transform.position + new Vector3( -1, -1, 0 );
			
			Vector3 newDirection = hit.point - newOrigin;
			
			
			Instantiate( Rocket, newOrigin, Quaternion.LookRotation( newDirection ) );
		}
		else
		{
			Instantiate( Rocket, position, Quaternion.LookRotation( direction ) );
		}
	}
	
	private void FireBullet( RaycastHit hit )
	{
		if( hit.collider.gameObject.tag == "Planet" )
		{
			ParticleSystem hole = (ParticleSystem)Instantiate( BulletHitGround, hit.point, Quaternion.LookRotation( hit.normal ) );
			
			// Parenting the hole to the planet makes it move with the planet.
			hole.transform.parent = hit.collider.gameObject.transform;
		}
		
		if( hit.collider.gameObject.tag == "Rabbit" )
		{
			Instantiate( RabbitGib, hit.point, Quaternion.LookRotation( hit.normal ) );
			
			GameObject.Destroy( hit.collider.gameObject );
			
			ParticleSystem splat = (ParticleSystem)Instantiate( BloodSplat, hit.point, Quaternion.LookRotation( hit.normal ) );
			
			splat.transform.parent = hit.collider.gameObject.transform.parent;
		}
		
		if( hit.collider.gameObject.tag == "PhysicsObject" )
		{
			// hit a physics object
			hit.collider.gameObject.rigidbody.AddForce( -hit.normal * 10f );
		}
	}

	void OnGUI()
	{
		// The weapon toggle is hidden while time is stopped.
		if( Time.timeScale != 0 )
		{
			if( GUI.Button( new Rect( 10, 10, 250, 150 ), "WEAPON" ) )
			{
				rocketmode = !rocketmode;
			}
		}
	}
	
	void Update()
	{
		if( Time.timeScale != 0 )
		{
			timer += Time.deltaTime;
			ShootTimer += Time.deltaTime;
			ShootTimer2 += Time.deltaTime;
		
			if( Input.touchCount > 0 && ShootTimer > FireDelay )
			{
				ShootTimer = 0.0f;
				
				if( rocketmode == true )
				{
					Ray ray = GameCamera.ScreenPointToRay( Input.GetTouch( 0 ).position );
			
					FireRocket( GameCamera.transform.position, ray.direction );
				}
				else
				{
					Ray ray = GameCamera.ScreenPointToRay( Input.GetTouch( 0 ).position );
					RaycastHit hit;
					if( Physics.Raycast( ray, out hit ) )
					{
						FireBullet( hit );
					}
				}
			}
		
			if( Input.GetMouseButton( 1 ) && ShootTimer2 > SecondaryFireDelay )
			{
				ShootTimer2 = 0.0f;
				
				RaycastHit hit;
				
				Ray ray = GameCamera.ScreenPointToRay( Input.mousePosition );
				
				if( Physics.Raycast( ray, out hit ) )
				{
				}
				
				// Runs whether or not the ray hit; on a miss hit has no collider, so FireRocket
				// uses the plain direction.
				FireRocket( GameCamera.transform.position, ray.direction, hit );
			}
		
			if( Input.GetMouseButton( 0 ) && ShootTimer > FireDelay )
			{
				print( "Bullet fired" );
				
				// don't fire quite so fast
				ShootTimer = 0.0f;
			
				// raycast
				RaycastHit hit;
			
				Ray ray = GameCamera.ScreenPointToRay( Input.mousePosition );
			
				// do the hit detection
				if( Physics.Raycast( ray, out hit ) )
				{
					FireBullet( hit );
				}
			}
		}
		else
		{
			// Only the primary timer resets while stopped, so after a resume the first bullet
			// waits a full FireDelay.
			ShootTimer = 0.0f;
		}
	}
}
