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
    /// The projectile faces the mouse ray direction; ammo and reload rules come from base.Fire.
    /// </summary>
    public override void Fire() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Projectile != null) {
            Instantiate(Projectile, Camera.main.gameObject.transform.position, Quaternion.LookRotation(ray.direction));
        }
        Debug.Log("Firing from ClusterBombLauncher ");
        base.Fire();
    }

    public override void Unlock() {
        UnlockUI.Show = true;
        base.Unlock();
    }
	void Start () {
	
	}
}
