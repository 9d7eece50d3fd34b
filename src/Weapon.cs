/*
 * Base class for player weapons. While a weapon is selected, Update calls UpdateWeapon and
 * advances the shoot timer. Fire checks that timer and the ammo count, stores ammo in PlayerPrefs
 * under Name plus "AmmoCount", calls the subclass's FireWeapon and plays a random fire clip.
 * Activate reloads the saved ammo, and Unlock adds InitialAmmoCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon : MonoBehaviour {
    /// <summary>
    /// Grows only while selected, so reload time passes only for the active weapon.
    /// </summary>
    private float       m_shootTimer        = 0.0f;
    public float        ReloadTimer         = 0.2f;
    public ParticleSystem ProjectileHitGround;
    public ParticleSystem ProjectileHitMetal;
    public string         ActivateSoundAudio;

    public Texture      WeaponIcon;
    public Texture      WeaponIconDeactivated;
   
    public int          InitialAmmoCount    = 1;
    private int         AmmoCount   = 1;
    public bool         Activated    = false;
    public bool         InfiniteAmmo = true;
    public string       OutOfAmmoSound = string.Empty;
    
    public List<string> FireClipAudio = new List<string>();

    public int          UnlockCount  = 40;
    public string       Name         = "Unassigned";

    bool  m_selected = false;
    int   MaxAmmo  = 100;

    public bool     IsSelected() {
        return m_selected;
    }

    public void     Activate() {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a weapon with no saved count starts
        // empty.
        AmmoCount = PlayerPrefs.GetInt(Name + "AmmoCount");
        Activated = true;
    }
    
    public int GetAmmoCount() {
        return AmmoCount;
    }

    public virtual void Init() {
        
    }
    void Start () {
        Init();
    }

    public virtual void Unlock() {
        AddAmmo(this.InitialAmmoCount);
    }
    
    public void Lock() {
        Activated = false;
    }

    public void SelectWeapon(bool silent) {
        Debug.Log("Selecting Weapon : " + Name);
        m_selected = true;
        PlayerPrefs.SetString("LastWeapon", Name);
        if(this.ActivateSoundAudio != string.Empty && !silent)
            AudioController.Play(ActivateSoundAudio);
    }
    
    public void UnSelectWeapon() {
        m_selected = false;
    }

    public virtual void ProjectileHit(RaycastHit hit) {}
    public virtual void FireWeapon() { }
    
    public void AddAmmo(int count) {
        AmmoCount += count;
        // Clamps at MaxAmmo: 95 plus 10 gives 100.
        if(AmmoCount > MaxAmmo)
            AmmoCount = MaxAmmo;
        PlayerPrefs.SetInt(this.Name + "AmmoCount", AmmoCount);
    }
    
    public virtual void Fire() {
        if(m_shootTimer > ReloadTimer) {
            // The out-of-ammo sound plays only on a ready shot at exactly zero; with InfiniteAmmo
            // the shot still fires.
            if(AmmoCount == 0) AudioController.Play(this.OutOfAmmoSound);

            if(AmmoCount > 0 || InfiniteAmmo) {
                // Decrements even with InfiniteAmmo: from 0 the count becomes -1 and keeps
                // falling, so later shots neither play the out-of-ammo sound nor switch weapons.
                AmmoCount--;
                PlayerPrefs.SetInt(this.Name + "AmmoCount", AmmoCount);
                // Using the last round switches to the shotgun.
                if(AmmoCount == 0) WeaponManager.Instance.SetWeapon("Shotgun", false);
            
                // Reset before FireWeapon, so the next shot needs another full ReloadTimer of
                // selected time.
                m_shootTimer = 0.0f;
                FireWeapon();
                if(FireClipAudio.Count > 0) {
                    int index = UnityEngine.Random.Range(0, FireClipAudio.Count);
                    AudioController.Play(FireClipAudio[index]);
                }
            }
        }
    }
    public virtual void UpdateWeapon() {}

    /// <summary>
    /// Returns false when the cursor ray hits a Moveable body within 3 units.
    /// </summary>
    bool CanFireWeapon() {
        if(Camera.main != null) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit, 3)) {
                if (hit.rigidbody != null && hit.rigidbody.tag == "Moveable") {
                    return false;
                }
            }
        }
        return true;
    }
    void Update () {
        if(m_selected) {
            // UpdateWeapon runs before the timer is advanced for this frame.
            UpdateWeapon();
            m_shootTimer += Time.deltaTime;
        }
    }
}
