using UnityEngine;

public class ClusterBombLauncher : Weapon {
    public GameObject Projectile;
    
    /// <summary>
    /// Needs 100 before unlocking.
    /// </summary>
    public ClusterBombLauncher() {
        Name = "Cluster Bomb Launcher";
        UnlockCount = 100;
    }

    /// <summary>
    /// The projectile faces the mouse ray direction; Fire calls this only for a shot its ammo and
    /// reload rules allow.
    /// </summary>
    public override void FireWeapon() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Projectile != null) {
            Instantiate(Projectile, Camera.main.gameObject.transform.position, Quaternion.LookRotation(ray.direction));
        }
        Debug.Log("Firing from ClusterBombLauncher ");
        base.FireWeapon();
    }

    public override void Unlock() {
        UnlockUI.Show = true;
        base.Unlock();
    }
	void Start () {
	
	}
}
