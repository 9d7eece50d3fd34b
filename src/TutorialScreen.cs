/*
 * Drives a tutorial whose steps are the objects in Tutorials, with one active at a time and index
 * marking the current step. Start hides all steps, stops rabbit spawning, disables weapons and
 * shows step 0. Steps advance through the invisible next button while skipping is allowed, or
 * through events: step 1 waits for a carrot pick and step 5 for a rabbit kill. Past the last step
 * it saves PlayedTutorial and loads BunnyIsland through the loading screen.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour {
    public GameObject WeaponManager;
    public GameObject NextText;
    public GameObject NextBackground;
    public GameObject ScoreUI;
    public Color      GoColor;

    public GameObject[] Tutorials;
    int index               = 0;
    /// <summary>
    /// Fixed pixel rectangle, not scaled to the screen; OnGUI uses it for the next button.
    /// </summary>
    Rect nextButtonGUIRect  = new Rect(1120, 550, 140, 120);
    bool bCanChooseToSkip   = true;

    void Start() {
        Debug.Log("START TUTORIAL");

        DeactivateAll();

        RabbitSpawner.Disable();
        Debug.DebugBreak();
        WeaponManager.SetActive(false);
        // The next-button rect and an 800 by 100 strip along the bottom of the screen are added to
        // IgnoreShootingZones.
        WeaponManager.GetComponent<WeaponManager>().IgnoreShootingZones.Add(nextButtonGUIRect);
        WeaponManager.GetComponent<WeaponManager>().IgnoreShootingZones.Add(new Rect(0, Screen.height - 100, 800, 100));

        WeaponManager.GetComponent<WeaponManager>().SetWeapon("Hand", false);
        WeaponManager.GetComponent<WeaponManager>().Disable("TUTORIAL");
        WeaponManager.GetComponent<WeaponManager>().HideStore();
        Debug.DebugBreak();
        // With an empty array nothing is shown until NextTutorial runs out of steps.
        if(Tutorials.Length > 0)
            Tutorials[0].SetActive(true);
    }

    void OnDestroy() {
        // A step left before it is done still has its listener registered.
        Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
        Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
    }

    void DeactivateAll() {
        foreach(GameObject go in Tutorials)
            go.SetActive(false);
    }

    void OnCarrotPicked(Hand.CarrotPickedEvent e) {
        // Removing the listener first makes only the first carrot pick advance the step.
        Events.instance.RemoveListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
        NextTutorial();
    }

    void OnRabbitKilled(RabbitKilledEvent e) {
        Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
        NextText.GetComponent<TextMesh>().text = "GO";
        // Going from step 5 to step 6 disables weapons and spawning; the button shown afterwards,
        // in GoColor with "GO", lets the player continue.
        NextTutorial();
        NextBackground.SetActive(true);
        NextBackground.renderer.material.color = GoColor;
        NextText.SetActive(true);
        AudioController.Play("Music_Sting02");
        AudioController.Play("HipHip");
    }

    void NextTutorial() {
        // Increments before the bounds check, so index equal to Tutorials.Length ends the
        // tutorial.
        index++;
        DeactivateAll();
        bCanChooseToSkip = true;
        AudioController.Play("Menu_Select");
        Debug.Log("INDEX : " + index);
        if(index < Tutorials.Length) {
            Tutorials[index].SetActive(true);
            // Step 1 hides the next button and blocks skipping until the carrot event arrives, and
            // turns the weapon manager back on.
            if(index == 1) {
                Events.instance.AddListener<Hand.CarrotPickedEvent>(OnCarrotPicked);
                NextBackground.SetActive(false);
                NextText.SetActive(false);
                bCanChooseToSkip = false;
                WeaponManager.SetActive(true);
                WeaponManager.GetComponent<WeaponManager>().Enable("TUTORIAL");
            }

            // Step 2 switches to the shotgun and brings the next button back.
            if(index == 2) {
                WeaponManager.GetComponent<WeaponManager>().SetWeapon("Shotgun", false);
                NextBackground.SetActive(true);
                NextText.SetActive(true);
                bCanChooseToSkip = true;
            }

            if(index == 3) {
                WeaponManager.GetComponent<WeaponManager>().ActivateAllWeapons();
                ScoreUI.SetActive(true);
            }

            if(index == 4) {
                // Step 4 spawns 5 crates.
                LevelGenerator.Instance.SpawnCrates(5);
            }

            // Step 5 starts rabbit spawning and waits for a kill, with skipping blocked.
            if(index == 5) {
                RabbitSpawner.Enable();
                Events.instance.AddListener<RabbitKilledEvent>(OnRabbitKilled);
                NextBackground.SetActive(false);
                NextText.SetActive(false);
                bCanChooseToSkip = false;
            }

            if(index == 6) {
                WeaponManager.GetComponent<WeaponManager>().Disable("TUTORIAL");
                RabbitSpawner.Disable();
            }
        } else {
            // With, say, 7 steps, this branch runs when index reaches 7.
            WeaponManager.GetComponent<WeaponManager>().DeactivateAllWeapons();
            PlayerPrefs.SetInt("PlayedTutorial", 1);
            FancyLevelLoad.LevelName = "BunnyIsland";
            Application.LoadLevel("LoadingScreen");
        }
    }

    void OnGUI() {
        if (bCanChooseToSkip)
            if (GUI.Button(nextButtonGUIRect, string.Empty, string.Empty)) {
                NextTutorial();
            }
    }

    void Update () {
        // F2 clears every saved preference, including PlayedTutorial and each weapon's saved ammo.
        if(Input.GetKeyDown(KeyCode.F2)) {
            PlayerPrefs.DeleteAll();
        }

        // GetKey is true on every frame the key is held, so the load call repeats until the scene
        // changes.
        if(Input.GetKey(KeyCode.Escape)) {
            FancyLevelLoad.LevelName = "Intro";
            Application.LoadLevel("LoadingScreen");
        }
    }
}
