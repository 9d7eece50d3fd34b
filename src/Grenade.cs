/*
 * Runs a thrown grenade on a fuse. On start it parents itself to the "Planet" object so it moves
 * with it. It beeps every half second and plays a random bounce clip on impacts. After two seconds
 * Explode plays a hit sound, kills rabbits within 3 units, pushes tagged physics objects and ammo
 * crates, damages crates in range, spawns smoke and an explosion, and destroys the grenade.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grenade : MonoBehaviour {
    /// <summary>
    /// Time since the last beep, reset to zero each time it passes beepTimer.
    /// </summary>
    float m_beeptimer;
    float beepTimer = 0.5f;
    float LifeTime  = 2.0f;
    float m_timer   = 0.0f;

    public GameObject Explosion;
    public ParticleSystem Smoke;
    public GameObject ScortchMark;
    GameObject Audio3D;
    public AudioClip GrenadeBeep;
    
    GameObject m_planet;

    public List<AudioClip> HitClip  = new List<AudioClip>();
    public List<AudioClip> Bounce   = new List<AudioClip>();

    void Start() {
        Audio3D     = Resources.Load<GameObject>("Prefab/3DAudio");
        m_planet    = GameObject.Find("Planet");

        // Needs a GameObject named "Planet" in the scene; Find returns null otherwise and this
        // line throws.
        transform.parent = m_planet.transform;
    }

    void Explode(Vector3 Position, Quaternion LocalRotation) {
        //Spawn and play the hit clip
        int index = UnityEngine.Random.Range(0, HitClip.Count);
        // Pitch and clip are set on the loaded prefab before it is instantiated, so the spawned
        // copy plays with them; pitch lies between 0.2 and 1.2.
        Audio3D.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.2f, 1.2f);
        Audio3D.GetComponent<AudioSource>().clip = HitClip[index];
        Instantiate(Audio3D, gameObject.transform.position, gameObject.transform.localRotation);

        GameObject[] bunnies = GameObject.FindGameObjectsWithTag("Rabbit");
        foreach(GameObject bunny in bunnies) {
            // Distance is measured from the grenade's own position rather than the Position
            // argument; Update passes transform.position, so the two agree.
            if(Vector3.Distance(bunny.transform.position, transform.position) < 3) {
                bunny.GetComponent<Rabbit>().Kill();
            }
        }

        GameObject[] go = GameObject.FindGameObjectsWithTag("PhysicsObject");
        foreach(GameObject g in go) {
            // Every PhysicsObject gets the call, but AddExplosionForce with radius 3 applies no
            // force to bodies outside that radius.
            g.rigidbody.AddExplosionForce(100.0f, Position, 3.0f);
        }
        
        go = GameObject.FindGameObjectsWithTag("AmmoCrate");
        foreach(GameObject g in go) {
            float dist = Vector3.Distance(transform.position, g.transform.position);
            if(dist < 3) {
                g.GetComponent<AmmoCrate>().TakeDamage(100.0f);
            }
            g.rigidbody.AddExplosionForce(100.0f, Position, 3.0f);
        }
        
        //Create NEW explosion and smoke
        ParticleSystem sootsmoke = (ParticleSystem)Instantiate(Smoke, Position, LocalRotation);
        // Smoke goes under the found "Planet" object, while the explosion below goes under
        // Planet.Instance.
        sootsmoke.transform.parent = m_planet.transform;
        
        GameObject go_explosion = (GameObject)Instantiate(this.Explosion, Position, LocalRotation);
        go_explosion.transform.parent = Planet.Instance.gameObject.transform;
        
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision) {
        if(collision.relativeVelocity.magnitude > 0.01f) {
            int index = Random.Range(0, Bounce.Count);
            audio.clip = Bounce[index];
            audio.Play();
        }
    }

    void Update() {
        m_timer += Time.deltaTime;
        m_beeptimer += Time.deltaTime;
        // m_beeptimer starts at 0 and the threshold is 0.5, so the first beep comes just over half
        // a second after spawning.
        if(m_beeptimer > beepTimer) {
            m_beeptimer = 0.0f;
            audio.clip = GrenadeBeep;
            audio.Play();
        }
        if(m_timer > LifeTime) {
            // Explode destroys the grenade, so this branch is reached in at most one frame.
            Explode(transform.position, Quaternion.identity);
        }
    }
}
