using UnityEngine;

/// <summary>
/// The store, enabled by Game in State.SHOP: lists the weapons still locked with the kills each
/// needs, and unlocks one once the saved kill count reaches its UnlockCount.
/// </summary>
public class BunnyKillerShop : MonoBehaviour {

	private GUISkin Skin;

	void Start () {
		Skin = Resources.Load<GUISkin>("skin");
	}

	void OnGUI () {
		GUI.skin = Skin;
		int rabbitsKilled = PlayerPrefs.GetInt("RabbitsKilled");

		GUILayout.BeginArea(new Rect(50,140,800,700));
		GUILayout.Label("BUNNY KILLER STORE", "ObjectiveGreen");
		foreach (Weapon weapon in WeaponManager.Instance.Weapons) {
			if (weapon.Activated) continue;
			if (GUILayout.Button(weapon.Name.ToUpper() + " - " + weapon.UnlockCount + " KILLS", "BunnyButtonSmall") && rabbitsKilled >= weapon.UnlockCount) {
				WeaponManager.Instance.UnlockWeapon(weapon.Name);
			}
		}
		if (GUILayout.Button("BACK", "BunnyButtonRed")) {
			Game.Instance.SetState(Game.State.GAME);
		}
		GUILayout.EndArea();
	}
}
