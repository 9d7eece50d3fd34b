/*
 * Default weapon with no reload delay. A click raycasts up to 6 units: rabbits are put in the
 * loved state, carrots raise CarrotPickedEvent and play their animation, and rigidbodies tagged
 * Moveable are grabbed. A grabbed body is made kinematic and held 2 units in front of the camera
 * while the button is down, then returned to physics on release.
 */
using UnityEngine;

public class Hand : Weapon {
	Rigidbody moveableBody;
	
	public class CarrotPickedEvent : GameEvent {
	}
	
	/// <summary>
	/// Static, so turning it off stops interaction for every Hand at once.
	/// </summary>
	public static bool IsEnabled = true;
	public Hand() {
		Name = "Hand";
		UnlockCount = 0;
		ReloadTimer = 0.0f;
	}
	void Start () {
	}

	public override void UpdateWeapon() {
		base.UpdateWeapon();
        if(Camera.main != null && IsEnabled) {
		// Release is checked first, so the held body is dropped and woken before any new press is
		// handled.
		if(Input.GetMouseButtonUp(0) && moveableBody != null) {
			moveableBody.isKinematic = false;
			moveableBody.WakeUp();
			moveableBody = null;
		}

		if(Input.GetMouseButton(0) && moveableBody != null) {
			// Scaling by 2 on every axis is the same as forward times 2.
			moveableBody.transform.position = (Camera.main.transform.position + Vector3.Scale(Camera.main.transform.forward, new Vector3(2f, 2f, 2f)));
		}
		
		if(Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(ray, out hit, 6)) {
				if(hit.collider.tag == "Rabbit")
					hit.collider.GetComponent<Rabbit>().SetState(Rabbit.RabbitState.BEINGLOVED);

				if(hit.collider.tag == "Carrot") {
					Events.instance.Raise(new CarrotPickedEvent());
					hit.collider.animation.Play();
				}

				// The tag is read from the hit rigidbody, not the collider, so a child collider of
				// a Moveable body still grabs it.
				if(hit.rigidbody != null && hit.rigidbody.tag == "Moveable") {
					moveableBody = hit.rigidbody;
					moveableBody.isKinematic = true;
				}
			}
		}
    }
	}

	public override void Fire() {
		base.Fire();
	}
}
