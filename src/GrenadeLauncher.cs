/*
 * Weapon that launches a grenade prefab from the camera toward a point above the cursor. Its
 * launch force rises with the planet's rotation speed. Ammo and reload gating happen in
 * Weapon.Fire before FireWeapon is reached. Unlock spawns an unlock banner under the camera before
 * adding the starting ammo.
 */
using UnityEngine;

public class GrenadeLauncher : Weapon {
    public GameObject Projectile;

    public GrenadeLauncher() {
        Name        = "Grenade Launcher";
        UnlockCount = 100;
    }

    /// <summary>
    /// Launch strength follows the planet rotation speed: speed 1 gives 205, clamped to 200, plus
    /// 100 is 300 along the aim ray's x and z and 450 along its y.
    /// </summary>
    public override void FireWeapon() {
        base.FireWeapon();
        
        if(Camera.main != null) {
            // Shifting the screen point 100 pixels up aims the throw above the cursor.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0,100,0));
            if (Projectile != null) {
                GameObject go = (GameObject)Instantiate(Projectile, Camera.main.gameObject.transform.position, Quaternion.LookRotation(ray.direction));
            
                float force = WorldNavigationController.Instance.GetRotationSpeed() * 205.0f;
                force = Mathf.Clamp(force, 0.0f, 200.0f);
                force += 100.0f;
                // Scale multiplies per axis; for direction (0, 0.6, 0.8) and force 300 the force
                // is (0, 0.6*450, 0.8*300) = (0, 270, 240).
                go.rigidbody.AddForce(Vector3.Scale(ray.direction, new Vector3(force, force+150, force)));
                // Fixed spin so the grenade tumbles in flight.
                go.rigidbody.angularVelocity = new Vector3(10, 0, 20);
            }

            Debug.Log("Firing from Grenade launcher");
        }
    }

    public override void Fire() {
        base.Fire();
    }

    public override void Unlock() {
        GameObject go = (GameObject)Instantiate(Game.UnlockableUI);
        go.GetComponent<UnlockableUI>().SetUnlockText("Grenades");
        go.transform.parent = Camera.main.gameObject.transform;
        base.Unlock();
    }
    void Start () {
	}
}
