/*
 * Holds the weapon list and the selected weapon, and keeps activation persisted per weapon name in
 * PlayerPrefs, where 1 means unlocked. OnGUI draws the weapon bar, the store button and the
 * ammo-pickup message, and Update fires the selected weapon on a left click outside the ignore
 * zones. Crate-destroyed events hand out random grenade or rocket ammo. Start registers that
 * listener, restores activation and selects the last saved weapon. Nothing is drawn or fired until
 * Enable is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {
	
	public Texture2D BlackGradient;
	public Weapon[] Weapons;
	private GUISkin Skin;
	private Weapon selectedWeapon;
	public Texture WeaponStoreIcon;
	private string ammoPickupText = "Ammo";
	private bool displayAmmoPickup;
	private float ammoPickupTimer;
	public static WeaponManager Instance;
	
	private bool storehidden;
	
	public List<Rect> IgnoreShootingZones = new List<Rect>();
	
	private bool IsEnabled;
	
	public WeaponManager(){
		
	}
	
	public void ActivateAllWeapons(){
		foreach(Weapon weapon in Weapons){
			weapon.Activated = true;
		}
	}
	
	public void DeactivateAllWeapons(){
		foreach(Weapon weapon in Weapons){
			weapon.Activated = false;
		}
		UpdateWeaponActivation();
	}
	
	public Weapon GetWeapon(string name){
		foreach(Weapon weapon in Weapons){
			if(weapon.Name == name){
				return weapon;
			}
		}	
		return null;
	}
	
	/// <summary>
	/// Activates the weapon, selects it with sound and saves its flag as 1 so that
	/// UpdateWeaponActivation keeps it on later; unknown names are ignored.
	/// </summary>
	public void UnlockWeapon(string name){
		Weapon weapon = GetWeapon(name);
		if(weapon != null){
			weapon.Activate();
			SetWeapon(name, false);
			PlayerPrefs.SetInt(weapon.Name, 1);
			weapon.Unlock();
		}
	}
	
	/// <summary>
	/// Weapons with no saved flag read 0 and are turned off, even if code activated them earlier.
	/// </summary>
	public void UpdateWeaponActivation(){
		foreach(Weapon weapon in Weapons){
			var activated = PlayerPrefs.GetInt(weapon.Name);
			if(activated == 1){
				weapon.Activate();
			} else {
				weapon.Activated = false;
			}
		}
	}
	
	
	/// <summary>
	/// Picks 1, 2 or 3, since the int range excludes 4: grenades, rockets or an "EMPTY" message.
	/// Ammo of 2 to 9 goes only to an activated weapon; otherwise no message is shown.
	/// </summary>
	private void OnEvent(AmmoCrate.CrateDestroyedEvent e){
		
		ammoPickupTimer = 0;
		var ammoType = Random.Range(1, 4);
		
		switch(ammoType){
		case 1:
			var grenadeWeapon = GetWeapon("Grenade Launcher");
			if(grenadeWeapon != null){
				if(grenadeWeapon.Activated){
					AudioController.Play("PickupAmmo");
					var rndAmmo = Random.Range(2, 10);
					ammoPickupText = "+" + rndAmmo + " GRENADES";
					grenadeWeapon.AddAmmo(rndAmmo);
					displayAmmoPickup = true;
				}
			}
			break;
		case 2:
			var rocketLauncher = GetWeapon("Rocket Launcher");
			if(rocketLauncher != null){
				if(rocketLauncher.Activated){
					var rndAmmo = Random.Range(2, 10);
					displayAmmoPickup = true;
					AudioController.Play("PickupAmmo");
					ammoPickupText = "+" + rndAmmo + " ROCKETS";
					rocketLauncher.AddAmmo(rndAmmo);
				}
			}
			break;
		case 3:
			ammoPickupText = "EMPTY";
			displayAmmoPickup = true;
			break;
		}
	}
	
	void OnDestroy(){
		Events.instance.RemoveListener<AmmoCrate.CrateDestroyedEvent>(OnEvent);
	}

	void Start () {
		Instance = this;
		Skin = Resources.Load<GUISkin>("skin");
		
		Events.instance.AddListener<AmmoCrate.CrateDestroyedEvent>(OnEvent);
		
		if(Weapons.Length > 0){
			Weapons[0].Activated = true;
		}
		var lastWpn = PlayerPrefs.GetString("LastWeapon", "Shotgun");
		
		// Screen rectangles with a top-left origin, covering the bottom-left weapon bar and the
		// bottom-right store area; clicks inside them do not fire.
		GetComponent<WeaponManager>().IgnoreShootingZones.Add(new Rect(0, Screen.height - 150, 800, 150));
		GetComponent<WeaponManager>().IgnoreShootingZones.Add(new Rect(Screen.width - 160, Screen.height - 150, 150, 150));
		UpdateWeaponActivation();
		// These two are activated after the saved flags are applied, so SetWeapon's Shotgun
		// fallback has an activated weapon at startup.
		GetWeapon("Shotgun").Activate();
		GetWeapon("Hand").Activate();
		if(lastWpn != string.Empty){
			SetWeapon(lastWpn, true);
		}
	}
	
	/// <summary>
	/// Selects the named weapon and unselects every other one. If the named weapon is not
	/// activated, it falls back to Shotgun instead. An unknown name leaves all weapons unselected
	/// and leaves selectedWeapon unchanged.
	/// </summary>
	public void SetWeapon(string WeaponName, bool silent){
		foreach(Weapon weapon in Weapons){
			if(weapon.Name == WeaponName){
				if(weapon.Activated){
					weapon.SelectWeapon(silent);
					selectedWeapon = weapon;
				} else {
					SetWeapon("Shotgun", silent);
					return;
				}
			} else {
				weapon.UnSelectWeapon();
			}
		}
	}
	
	public void HideStore(){
		storehidden = true;
	}
	
	public void ShowStore(){
		storehidden = false;	
	}
	
	public void OnGUI(){
		
		GUI.skin = Skin;
		if(Time.timeScale != 0 && IsEnabled){
		if(displayAmmoPickup){
				GUI.Label(new Rect(10, 500, 550, 40), ammoPickupText, "AmmoPickup");
			ammoPickupTimer += Time.deltaTime;
			if(ammoPickupTimer > 3){
				displayAmmoPickup = false;	
			}
		}
		if(PlayerPrefs.GetInt("StoreOpen") == 1){
			if(!storehidden){
				if(GUI.Button(new Rect(Screen.width - 158, 562, 150, 150), WeaponStoreIcon, "Weapon")){
					Game.Instance.SetState(Game.State.SHOP);
				}
			}
		}
		
		// Buttons are 150 wide with an 8 gap, so activated weapons sit at x 8, 166, 324 and so on;
		// deactivated weapons take no slot.
		var xpos = 8;
		foreach(Weapon weapon in Weapons){
			if(weapon.Activated){
				GUI.skin = Skin;
				if(weapon.IsSelected()){
					if(GUI.Button(new Rect(xpos, 562, 150, 150), weapon.WeaponIcon, "WeaponSelected")){
						if(selectedWeapon != weapon){
							SetWeapon(weapon.Name, false);
						}
					}
					
					//Ammo counter
					if(!weapon.InfiniteAmmo){
						GUI.Label(new Rect(xpos + 150 - 80, 522, 150, 150), weapon.GetAmmoCount().ToString(), "AmmoCount");
					}
					
				} else {
					if(GUI.Button(new Rect(xpos, 562, 150, 150),  weapon.WeaponIconDeactivated, "Weapon")){
						SetWeapon(weapon.Name, false);
					}
				}
				xpos += 150 + 8;
			}
		}
		}
	}
	
	/// <summary>
	/// Flips the mouse y to GUI coordinates to match the ignore rectangles. Returns false on the
	/// first rectangle that contains the point, and true when none does or the list is empty.
	/// </summary>
	private bool CanFireWeapon(){
		foreach(Rect r in IgnoreShootingZones){
			
			var MousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			
			Debug.Log("Checking Ignore Rectangle " + r + " : Mouse Pos - " + MousePos);
			
			if(r.Contains(MousePos)){
				Debug.Log("Dont fire hit ignore rectangle.");
				return false;
			}
			Debug.Log("Mouse position outside rectangle");
		}
		return true;
	}
	
	public void Enable(string detail){
		IsEnabled = true;
		Debug.Log("Weapon Manager - ENABLED " + detail);
	}
	
	public void Disable(string detail){
		IsEnabled = false;
		Debug.Log("Weapon Manager - DISABLED " + detail);
	}
	
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			if(CanFireWeapon()){
				if(IsEnabled){
					selectedWeapon.Fire();	
				}
			}
		}
		
	}
}
