/*
 * Tracks a crate's health as hits arrive through TakeDamage and swaps in a damaged look on the
 * first hit. When health reaches zero the crate explodes: it plays a sound, raises
 * CrateDestroyedEvent for listeners such as WeaponManager, spawns an explosion effect parented to
 * the planet, and destroys itself.
 */
using UnityEngine;

public class AmmoCrate : MonoBehaviour {

	private GameObject explosionEffect;
	
	private float m_Health = 100;
	public Material DamagedMaterial;
	private bool isDamaged;
	
	public class CrateDestroyedEvent : GameEvent{
		public CrateDestroyedEvent(){
		}
	}
	
	void Start () {
		// The effect prefab is loaded once here, and Explode instantiates it, so Start must have
		// run before the crate can explode.
		explosionEffect = (GameObject)Resources.Load("PhysicsCrate/CrateExplosion", typeof(GameObject));
	}
	
	void Update () {
		
	}
	
	public void TakeDamage(float damage){
		// A crate already at 0 has exploded; its removal waits for the end of the frame.
		if(m_Health <= 0) return;
		m_Health -= damage;
		
		if(!isDamaged){
			isDamaged = true;	
			renderer.material = DamagedMaterial;
			renderer.materials[0].mainTexture = DamagedMaterial.mainTexture;
			renderer.materials[1].mainTexture = DamagedMaterial.mainTexture;
		}
		
		if(m_Health <= 0){
			Explode();
		}
	}
	
	public void Explode(){
		
		AudioController.Play("Explo_Grenade2");
		
		Events.instance.Raise(new CrateDestroyedEvent());
		
		if(Game.Instance != null)
			Game.Instance.PlantScareRabbit(transform.position, 3);
		
		var explosion = (GameObject)Instantiate(explosionEffect, gameObject.transform.position, Quaternion.LookRotation(gameObject.transform.up));
		explosion.transform.parent = Planet.Instance.gameObject.transform;
		
		Destroy(gameObject);
		Destroy(this);
	}
}
