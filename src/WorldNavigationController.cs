/*
 * Turns this object about the main camera's right and forward axes. Windows builds and the Windows
 * editor use arrow or WASD keys; Android uses device tilt. Two rotation speeds ease toward zero
 * each frame.
 */
using UnityEngine;

public class WorldNavigationController : MonoBehaviour {
	
	private float speed = 5.5f;
	private float androidSpeed = 1.5f;
	private float rotationSpeedX;
	private float rotationSpeedY;
	private float startYOffset;
	
	public bool IsEnabled = true;
	
	public float Velocity;
	
	public static WorldNavigationController Instance;
	
	private float lastRotationDelta;
	
	public float GetRotationSpeed(){
		return rotationSpeedY;	
	}
	
	void Start(){
		SetDefaultTiltPosition();
		Instance = this;
	}
	
	public void SetDefaultTiltPosition(){
		// Records the current tilt as neutral, so Android forward/back speed is measured from how
		// the device was held at this call.
		startYOffset = Input.acceleration.y;
	}
	
	void OnGUI(){
	}
	
	void Update(){
		
		if(Camera.main == null || !IsEnabled)
			return;
		
		// With t = deltaTime*3, about 5% of the speed is removed per frame at 60 fps, leaving
		// roughly 5% after one second without input.
		rotationSpeedX = Mathf.Lerp(rotationSpeedX, 0, Time.deltaTime * 3);
		rotationSpeedY = Mathf.Lerp(rotationSpeedY, 0, Time.deltaTime * 3);
		
		if(Application.platform == RuntimePlatform.Android){
			
			rotationSpeedX += Input.acceleration.x;
			
			var yPos = Input.acceleration.y - startYOffset;
			
			// Limits the tilt offset to ±0.3, so each frame adds at most 0.45 (0.3 × 1.5) to
			// rotationSpeedY.
			yPos = Mathf.Clamp(yPos, -0.3f, 0.3f);
			rotationSpeedY += yPos * androidSpeed;
			
			transform.Rotate(Camera.main.transform.right, -rotationSpeedY * speed * Time.deltaTime, Space.World);
			transform.Rotate(Camera.main.transform.forward, rotationSpeedX * speed * Time.deltaTime, Space.World);
			
		}
		
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsPlayer){
			transform.Rotate(Camera.main.transform.right, -rotationSpeedY * speed * Time.deltaTime, Space.World);
			transform.Rotate(Camera.main.transform.forward, rotationSpeedX * speed * Time.deltaTime, Space.World);
			
			if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)){
				// Each held key changes its rotation speed by speed × 4, which is 22 per second.
				rotationSpeedY += 1 * speed * Time.deltaTime * 4;
			}
			if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)){
				rotationSpeedX -= 1 * speed * Time.deltaTime  * 4;
			}
			if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)){
				rotationSpeedY -= 1 * speed * Time.deltaTime  * 4;
			}
			if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)){
				rotationSpeedX += 1 * speed * Time.deltaTime  * 4;
			}
			
			
		}
		
		
	}
	
}
