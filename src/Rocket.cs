/*
 * Straight-flying rocket. It parents itself to the Planet-tagged object and moves forward at 10
 * units per second. It explodes on its first collision or after 5 seconds. Explode spawns the
 * radius object, a randomly pitched hit sound, and smoke and an explosion parented to the planet,
 * then destroys the rocket. A collision also pushes PhysicsObject and AmmoCrate bodies, and crates
 * take 60 damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rocket : MonoBehaviour {
    float Speed     = 10.0f;
    float LifeTime  = 5.0f;
    float m_timer   = 0.0f;
    public GameObject Explosion;
    public ParticleSystem Smoke;
    public GameObject ScortchMark;
    public GameObject ExplosionRadius;
    GameObject m_planet;
    GameObject Audio3D;
    public List<AudioClip> HitClip = new List<AudioClip>();
    
    void Start() {
        Audio3D = Resources.Load<GameObject>("Prefab/3DAudio");
        m_planet = GameObject.FindGameObjectWithTag("Planet");
        // Translate works in local space by default, so the rocket keeps flying along its own
        // forward axis after parenting.
        transform.parent = m_planet.transform;
    }
    
    void Explode(Vector3 Position, Quaternion LocalRotation) {
        Instantiate(ExplosionRadius, gameObject.transform.position, gameObject.transform.localRotation);
        
        //Spawn and play the hit clip
        int index = UnityEngine.Random.Range(0, HitClip.Count);
        // Narrower pitch range than the grenade, 0.9 to 1.2.
        Audio3D.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.2f);
        Audio3D.GetComponent<AudioSource>().clip = HitClip[index];
        Instantiate(Audio3D, gameObject.transform.position, gameObject.transform.localRotation);

        //Create NEW explosion and smoke
        ParticleSystem sootsmoke = (ParticleSystem)Instantiate(Smoke, Position, LocalRotation);
        sootsmoke.transform.parent = m_planet.transform;
        
        GameObject go = (GameObject)Instantiate(this.Explosion, Position, LocalRotation);
        go.transform.parent = m_planet.transform;
        
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision) {
        // Destroy inside Explode is deferred to the end of the frame, so the tag checks below
        // still run; effects face along the first contact normal.
        Explode(collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));

        if(collision.collider.gameObject.tag == "PhysicsObject") {
            // Pushing against the normal drives the hit object away from the rocket with a force
            // of 250.
            collision.collider.gameObject.rigidbody.AddForce(-collision.contacts[0].normal * 250);
        }

        if(collision.collider.gameObject.tag == "AmmoCrate") {
            collision.collider.gameObject.rigidbody.AddForce(-collision.contacts[0].normal * 250);
            collision.collider.gameObject.GetComponent<AmmoCrate>().TakeDamage(60.0f);
        }
    }

    void Update() {
        // At 10 units per second, a rocket that hits nothing travels about 50 units before its 5
        // second lifetime ends.
        transform.Translate(0, 0, Time.deltaTime * Speed);
        m_timer += Time.deltaTime;
        if(m_timer > LifeTime) {
            Explode(transform.position, Quaternion.identity);
        }
    }
}
