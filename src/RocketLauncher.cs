/*
 * Weapon that spawns a rocket prefab at the camera, facing along the mouse ray; the rocket moves
 * itself. Unlock shows an unlock banner under the camera, then adds the starting ammo.
 */
using UnityEngine;

public class RocketLauncher : Weapon {
    public GameObject Projectile;

    public RocketLauncher() {
        Name = "Rocket Launcher";
        UnlockCount = 20;
        // Weapon.Fire accepts a shot only once more than 2 seconds of selected time have passed
        // since the last one.
        ReloadTimer = 2.0f;
    }
    public override void FireWeapon() {
        base.FireWeapon();

        if(Camera.main != null) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Projectile != null) {
                Instantiate(Projectile, Camera.main.gameObject.transform.position, Quaternion.LookRotation(ray.direction));
            }

            Debug.Log("Firing from rocket launcher");
        }
    }

    public override void Fire() {
        base.Fire();
    }

    public override void Unlock() {
        GameObject go = (GameObject)Instantiate(Game.UnlockableUI);
        go.GetComponent<UnlockableUI>().SetUnlockText("Rocket Launcher");
        go.transform.parent = Camera.main.gameObject.transform;
        base.Unlock();
    }
    void Start () {
	}
}
