/*
 * Hitscan shotgun. Fire casts one ray at the cursor and sets m_hasFired, which starts a burst.
 * During the burst UpdateWeapon casts five more jittered rays, one per update pass, and the last
 * one scares rabbits near its hit point. After 0.3 s the reload sound plays, and after 0.6 s the
 * flag clears so Fire works again. ProjectileHit applies tag-based damage, sparks and pushes.
 */
using UnityEngine;

public class Shotgun : Weapon {
    /// <summary>
    /// Time since Fire; the reload sound plays past 0.3 and the cycle ends past m_reloadTime.
    /// </summary>
    float m_reloadTimer;
    float m_reloadTime = 0.6f;
    bool m_hasReloaded;
    bool m_hasFired;
    public AudioClip ReloadClip;
    public string ReloadClipAudio;
    public GameObject MetalHitSparks;
    
    public Shotgun() {
        Name = "Shotgun";
        UnlockCount = 0;
    }

    public override void Init() {
        Debug.Log("Shotgun Init");
        base.Init();
    }

    public override void ProjectileHit(RaycastHit hit)
    {
        base.ProjectileHit(hit);

        // Rabbits take 100 damage per ray, so the opening ray and each pellet damage separately.
        if (hit.collider.gameObject.tag == "Rabbit")
            hit.collider.gameObject.GetComponent<Rabbit>().TakeDamage(100.0f);

        if (hit.collider.gameObject.tag == "AmmoCrate") {
            hit.collider.gameObject.GetComponent<AmmoCrate>().TakeDamage(10.0f);
            Instantiate(MetalHitSparks, hit.point, Quaternion.LookRotation(hit.normal));
            hit.collider.gameObject.rigidbody.AddForce(-hit.normal * 15);
        }

        if (hit.collider.gameObject.tag == "PhysicsObject") {
            // ProjectileHitMetal is inherited from Weapon.
            Instantiate(ProjectileHitMetal, hit.point, Quaternion.LookRotation(hit.normal));
            hit.collider.gameObject.rigidbody.AddForce(-hit.normal * 15);
        }
    }

    /// <summary>
    /// firecount counts the pellets left in the burst; fireOffsetTimer spaces them out.
    /// </summary>
    float fireOffsetTimer = 0.0f;
    int firecount = 5;

    public override void UpdateWeapon() {
        if(m_hasFired) {
            if(firecount > 0) {
                float offset = 0.2f;
                // The timer is 0 right after Fire, so the first pass fires nothing and adds
                // deltaTime at the bottom; each later pass (deltaTime about 0.017 at 60 fps) fires
                // one pellet.
                if(fireOffsetTimer > 0.001f) {
                    fireOffsetTimer = 0.0f;
                    firecount--;
                    if(Camera.main != null) {
                        RaycastHit hit = new RaycastHit();
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        // Only the ray origin is jittered, by up to 0.2 on each axis, so all
                        // pellets stay parallel to the cursor ray.
                        ray.origin += new Vector3(
                                Random.Range(-offset, offset), 
                                Random.Range(-offset, offset), 
                                Random.Range(-offset, offset));
                        if(Physics.Raycast(ray, out hit)) {
                            // firecount was already decremented, so 0 here means the fifth and
                            // last pellet.
                            if(firecount == 0 && Game.Instance != null) {
                                Game.Instance.PlantScareRabbit(hit.point, 0.9f);
                            }

                            ProjectileHit(hit);
                            if(Game.Instance != null) {
                                ParticleSystem part = Game.Instance.GetHitEffect();
                                if(part != null) {
                                    ParticleSystem P = (ParticleSystem)Instantiate(part, hit.point, Quaternion.LookRotation(hit.normal));
                                    // Parenting to the hit collider makes the effect follow a
                                    // moving target.
                                    P.transform.parent = hit.collider.transform;
                                }
                            }
                        }
                    }
                }
            }
            fireOffsetTimer     += Time.deltaTime;
            m_reloadTimer       += Time.deltaTime;
            // m_hasReloaded keeps the reload sound to once per cycle; resetting fireOffsetTimer
            // delays the next pellet by one pass.
            if( m_reloadTimer > 0.3f && !m_hasReloaded) {
                m_hasReloaded = true;
                AudioController.Play(ReloadClipAudio);
                fireOffsetTimer = 0.0f;
            }
            if(m_reloadTimer > m_reloadTime) {
                m_hasFired      = false;
                m_hasReloaded   = false;
                m_reloadTimer   = 0.0f;
            }
        }
        base.UpdateWeapon();
    }

    public override void Fire() {
        // Ignored while a burst or reload is still running.
        if(m_hasFired || Camera.main == null) return;

        firecount = 5;
        fireOffsetTimer = 0.0f;
        m_hasFired = true;
        // The ray below and the burst run whether or not base.Fire accepted the shot.
        base.Fire();
        
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if(Physics.Raycast(ray, out hit)) {
            ProjectileHit(hit);
            
            // ProjectileHitGround is inherited from Weapon and is parented to whatever was hit.
            ParticleSystem go = (ParticleSystem)Instantiate(ProjectileHitGround, hit.point, Quaternion.LookRotation(hit.normal));
            go.transform.parent = hit.collider.gameObject.transform;
        }
        
        Debug.Log("Firing from shotgun");
    }
    void Start () {
	}
	

}
