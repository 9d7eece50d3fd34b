// The host example's scene builders: each creates only the objects, tags, names, colliders,
// prefabs, resources and field wiring that the code of its components reads. Art is blank
// placeholders; no game logic lives here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	public static readonly string[] BuildOrder = {
		"Intro", "Game", "Cowboy", "TutorialIsland", "LoadingScreen", "BunnyIsland", "WesternPlanet",
		"SnowLand", "NinjaIsland", "Pirates", "FluffyTailsScreen", "BunnyHeaven", "MainMenu" };

	public static bool Build(string name)
	{
		Resources.Entries.Clear();
		switch (name)
		{
			case "Intro": Intro(); return true;
			case "TutorialIsland": Tutorial(); return true;
			case "LoadingScreen": Add<FancyLevelLoad>(Obj("LevelLoader")); return true;
			case "BunnyIsland": World("The Bunny Forest", "", "WesternPlanet"); return true;
			case "WesternPlanet": World("Bunny Western", "BunnyIsland", "SnowLand"); return true;
			case "SnowLand": World("Snow White", "WesternPlanet", "NinjaIsland"); return true;
			case "NinjaIsland": World("NINJAS KILL BILL", "SnowLand", "Pirates"); return true;
			case "Pirates": World("Captain Hook", "NinjaIsland", ""); return true;
			case "FluffyTailsScreen": HighScores(); return true;
			case "BunnyHeaven": Add<BunnyHeaven>(Obj("BunnyHeaven")); Common(); return true;
			case "MainMenu": Menus(); return true;
			case "Game": Prototype(); return true;
			case "Cowboy": Cowboy(); return true;
		}
		return false;
	}

	// ---- helpers ----

	static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
		return go;
	}

	static T Add<T>(GameObject go, Action<T> wire = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// A string field a scene leaves unset is empty, not null, as the engine serializes it.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
		if (wire != null) wire(c);
		return c;
	}

	static GameObject At(GameObject go, float x, float y, float z) { go.transform.position = new Vector3(x, y, z); return go; }
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	static GameObject Sphere(GameObject go, float radius, bool trigger = false) { Add<Collider>(go, c => { c.radius = radius; c.isTrigger = trigger; }); return go; }
	static GameObject Asset(GameObject go) { return Engine.MarkAsset(go); }
	static T Res<T>(string path, T asset) where T : Object { Resources.Entries[path] = asset; return asset; }
	static T Named<T>(string name) where T : Object, new() { return new T { name = name }; }
	static AudioClip Clip(string name) { return Named<AudioClip>(name); }
	static Material Mat(string name) { return Named<Material>(name); }
	static Texture Tex(string name) { return Named<Texture>(name); }
	static GameObject Text(string name, string text, GameObject parent = null) { GameObject go = Obj(name, "Untagged", parent); Add<TextMesh>(go, t => t.text = text); return go; }
	static GameObject Mesh(string name, GameObject parent, params Material[] materials) { GameObject go = Obj(name, "Untagged", parent); Add<Renderer>(go, r => r.materials = materials); return go; }
	static GameObject Effect(string name, float life = 2) { GameObject go = Obj(name); Add<ParticleSystem>(go); Add<AutoDestroy>(go, a => a.LifeTimer = life); return Asset(go); }
	static ParticleSystem Particles(string name) { return Effect(name).GetComponent<ParticleSystem>(); }
	static GameObject Camera(string name, float distance)
	{
		GameObject go = At(Obj(name, "MainCamera"), 0, 0, -distance);
		Add<Camera>(go);
		return go;
	}

	// ---- shared assets: every Resources path the code loads, and the prefabs its fields name ----

	static GameObject gib, crate, rocket, grenade;
	static ParticleSystem bloodSplat, hitGround;

	static void Common()
	{
		Res("skin", Named<GUISkin>("skin"));
		Res("UI/ClockIcon", Tex("ClockIcon"));
		Res("Explosion", Effect("Explosion"));
		Res("PhysicsCrate/CrateExplosion", Effect("CrateExplosion")).AddComponent<CrateExplosion>();
		Res("Particles/BunnyLove", Particles("BunnyLove"));
		hitGround = Res("Particles/GroundBulletHitBunnyIsland", Particles("GroundBulletHit"));
		bloodSplat = Particles("BloodSplat");

		GameObject audio3D = Obj("3DAudio");
		Add<AudioSource>(audio3D);
		Add<AutoDestroy>(audio3D);
		Res("Prefab/3DAudio", Asset(audio3D));

		GameObject scare = Obj("ScareRabbits");
		Add<ScareRabbits>(scare);
		Add<AutoDestroy>(scare, a => a.LifeTimer = 1);
		Res("Prefabs/ScareRabbits", Asset(scare));

		GameObject unlock = Obj("UnlockUIBackplane");
		GameObject unlockText = Text("UnlockText", "", unlock);
		Add<UnlockableUI>(unlock, u => u.UnlockText = unlockText);
		Res("Prefabs/UnlockUIBackplane", Asset(unlock));

		GameObject levelName = Obj("LevelName");
		GameObject levelNameText = Text("LevelNameText", "", levelName);
		Add<LevelName>(levelName, l => l.LevelNameText = levelNameText);
		Res("Prefabs/LevelName", Asset(levelName));

		gib = Obj("RabbitGib");
		Add<Rigidbody>(gib);
		Add<AudioSource>(gib);
		Add<RabbitGib>(gib);
		Add<RabbitGibAudio>(gib, g => g.SplatClips.Add(Clip("Splat")));
		Add<AutoDestroy>(gib, a => a.LifeTimer = 3);
		Asset(gib);

		GameObject rabbitBase = Obj("RabbitBase");
		GameObject rabbit = Sphere(Obj("Rabbit", "Rabbit", rabbitBase), 0.3f);
		GameObject rabbitMesh = Mesh("RabbitMesh", rabbit, Mat("Rabbit"));
		Animator animator = Add<Animator>(rabbit);
		Add<Rabbit>(rabbit, r => { r.Speed = 10; r.RabbitAnimator = animator; r.RabbitMesh = rabbitMesh; r.RabbitMaterial = Mat("Rabbit"); r.ScaredMaterial = Mat("RabbitScared"); r.RabbitScream = Clip("Scream"); r.RabbitGib = gib; r.BloodSplat = bloodSplat; });
		Res("Rabbit/RabbitBase", Asset(rabbitBase));

		GameObject spawner = Obj("RabbitSpawner");
		Add<RabbitSpawner>(spawner);
		Res("RabbitSpawner/RabbitSpawner", Asset(spawner));

		crate = Sphere(Obj("AmmoCrate", "AmmoCrate"), 0.4f);
		Add<Renderer>(crate, r => r.materials = new[] { Mat("Crate"), Mat("CrateSide") });
		Add<Rigidbody>(crate);
		Add<GravityObject>(crate);
		Add<AmmoCrate>(crate, a => a.DamagedMaterial = new Material { name = "CrateDamaged", mainTexture = Tex("CrateDamaged") });
		Asset(crate);

		rocket = Sphere(Obj("Rocket"), 0.2f);
		Add<Rigidbody>(rocket);
		Add<Rocket>(rocket, r => { r.Explosion = Effect("RocketExplosion"); r.Smoke = Particles("Smoke"); r.ExplosionRadius = Effect("ExplosionRadius"); r.HitClip.Add(Clip("RocketHit")); });
		Asset(rocket);

		grenade = Sphere(Obj("Grenade"), 0.2f);
		Add<Rigidbody>(grenade);
		Add<AudioSource>(grenade);
		Add<GravityObject>(grenade);
		Add<Grenade>(grenade, g => { g.Explosion = Effect("GrenadeExplosion"); g.Smoke = Particles("Smoke"); g.GrenadeBeep = Clip("Beep"); g.HitClip.Add(Clip("GrenadeHit")); g.Bounce.Add(Clip("Bounce")); });
		Asset(grenade);
	}

	// A sphere of radius 5 at the origin, named and tagged Planet; a generated one turns and is populated.
	static GameObject Planet(bool generate)
	{
		GameObject planet = Sphere(Obj("Planet", "Planet"), 5);
		if (!generate) return planet;
		Add<Planet>(planet);
		Add<WorldNavigationController>(planet);
		GameObject carrot = Sphere(Obj("Carrot", "Carrot"), 0.3f);
		Add<Animation>(carrot);
		GameObject flower = Obj("Flower");
		Add<Renderer>(flower, r => r.materials = new[] { Mat("Flower") });
		Add<LevelGenerator>(planet, g => { g.RabbitPrefab = (GameObject)Resources.Load("Rabbit/RabbitBase"); g.PhysicsCube = crate; g.CarrotPrefab = Asset(carrot); g.Spawn.Add(Asset(flower)); });
		return planet;
	}

	static GameObject WeaponBar()
	{
		GameObject bar = Obj("WeaponManager");
		GameObject sparks = Effect("MetalHitSparks");
		Shotgun shotgun = Add<Shotgun>(Obj("Shotgun", "Untagged", bar), w => { w.Activated = true; w.ProjectileHitGround = hitGround; w.ProjectileHitMetal = hitGround; w.MetalHitSparks = sparks; w.ReloadClipAudio = "Shotgun Reload"; w.FireClipAudio.Add("Shotgun"); });
		Hand hand = Add<Hand>(Obj("Hand", "Untagged", bar), w => w.Activated = true);
		RocketLauncher rockets = Add<RocketLauncher>(Obj("RocketLauncher", "Untagged", bar), w => { w.InfiniteAmmo = false; w.InitialAmmoCount = 10; w.Projectile = rocket; });
		GrenadeLauncher grenades = Add<GrenadeLauncher>(Obj("GrenadeLauncher", "Untagged", bar), w => { w.InfiniteAmmo = false; w.InitialAmmoCount = 10; w.Projectile = grenade; });
		GameObject cluster = Obj("ClusterBomb");
		Add<AutoDestroy>(cluster);
		ClusterBombLauncher bombs = Add<ClusterBombLauncher>(Obj("ClusterBombLauncher", "Untagged", bar), w => { w.InfiniteAmmo = false; w.InitialAmmoCount = 10; w.Projectile = Asset(cluster); });
		Weapon[] weapons = { shotgun, hand, rockets, grenades, bombs };
		foreach (Weapon w in weapons) { w.WeaponIcon = Tex(w.Name + "Icon"); w.WeaponIconDeactivated = Tex(w.Name + "IconOff"); }
		Add<WeaponManager>(bar, m => { m.Weapons = weapons; m.WeaponStoreIcon = Tex("StoreIcon"); });
		return bar;
	}

	static GameObject BloodCamera(GameObject camera)
	{
		Add<ScreenBloodFX>(Obj("ScreenBlood", "Untagged", camera), s => s.bloodEmitter = Effect("BloodEmitter"));
		return camera;
	}

	// ---- scenes ----

	static void Intro()
	{
		Common();
		Obj("Planet", "Planet");
		Camera("Camera", 5);
		GameObject bunny = At(Obj("IntroBunny"), 0, 1, -1);
		Add<Renderer>(bunny, r => r.materials = new[] { Mat("Bunny") });
		Add<AudioSource>(bunny, a => a.clip = Clip("Scream"));
		GameObject blood = Off(Obj("BloodFX", "Untagged", bunny));
		Add<IntroBunny>(bunny, b => { b.BaseMaterial = Mat("Bunny"); b.BlinkMaterial = Mat("BunnyBlink"); b.ScaredMaterial = Mat("BunnyScared"); b.RabbitScream = Clip("Scream"); b.BloodFX = blood; });
		GameObject mesh = Mesh("RabbitMesh", bunny, Mat("Bunny"));
		Add<Animator>(bunny);
		Add<Rabbit>(bunny, r => { r.IsIntroBunny = true; r.RabbitAnimator = bunny.GetComponent<Animator>(); r.RabbitMesh = mesh; r.RabbitGib = gib; r.BloodSplat = bloodSplat; });
		GameObject rockets = Off(Obj("RocketAttack"));
		Add<Intro>(Obj("Intro"), i => { i.Skin = (GUISkin)Resources.Load("skin"); i.RocketAttack = rockets; });
	}

	static void Tutorial()
	{
		Common();
		Planet(true);
		BloodCamera(Camera("Camera", 8));
		GameObject bar = WeaponBar();
		GameObject next = Text("NextText", "NEXT");
		GameObject background = Mesh("NextBackground", null, Mat("NextBackground"));
		GameObject scoreUI = Off(Obj("ScoreUI"));
		Add<BunnyKilledScore>(Text("Score", "", scoreUI));
		List<GameObject> panels = new List<GameObject>();
		for (int i = 1; i <= 7; i++) panels.Add(Text("Tutorial" + i, "TUTORIAL " + i));
		Add<TutorialScreen>(Obj("TutorialScreen"), t => { t.WeaponManager = bar; t.NextText = next; t.NextBackground = background; t.ScoreUI = scoreUI; t.GoColor = new Color(0, 1, 0); t.Tutorials = panels.ToArray(); });
		Add<MoveableObject>(Obj("MoveableObject"));
		GameObject box = Sphere(At(Obj("Box", "Moveable"), -1.2f, -0.6f, -5.5f), 0.3f);
		Add<Rigidbody>(box);
	}

	static void World(string levelName, string prev, string next)
	{
		Common();
		GameObject planet = Planet(true);
		Add<Rotate>(planet);
		Add<PlanetLevel>(planet, p => p.Name = levelName);
		GameObject gameCamera = BloodCamera(Camera("GameCamera", 9));
		GameObject pauseCamera = Camera("PauseCamera", 20);
		WeaponBar();
		Add<BunnyKilledScore>(Text("Score", ""));
		GameObject gameUI = Obj("GameUI");
		Add<UIScript>(gameUI);
		Off(Text("ObjectiveHint", "FOLLOW THE OBJECTIVES", gameUI));
		Off(Text("StoreHint", "VISIT THE STORE", gameUI));
		GameObject banner = Obj("UnlockUI");
		GameObject bannerRoot = Off(Text("UnlockBanner", "NEW WEAPON UNLOCKED", banner));
		Add<UnlockUI>(banner, u => u.UIRoot = bannerRoot);
		GameObject completed = Obj("CompletedObjectiveUI", "CompletedObjectiveUI");
		Off(Text("CompletedMark", "COMPLETED", completed));
		Text("WorldTitle", levelName).tag = "UILevelSelectElement";
		GameObject info = Text("PlanetInfo", levelName);
		GameObject spinner = Obj("PlaySpinner");
		GameObject viewingRabbit = Obj("IntroRabbit");
		Add<RabbitManager>(Obj("RabbitManager"));
		GameObject barrel = Sphere(At(Obj("Barrel", "PhysicsObject"), 1.5f, -0.6f, -4.73f), 0.3f);
		Add<Rigidbody>(barrel);
		Add<GravityObject>(barrel);
		GameObject game = Obj("Game");
		Add<Objectives>(game);
		Add<Game>(game, g => { g.LevelName = levelName; g.PrevLevel = prev; g.NextLevel = next; g.LevelMusic = levelName + " Music"; g.IntroRabbit = viewingRabbit; g.Planet = planet; g.PlanetInfo = info; g.PlaySpinner = spinner; g.PauseCamera = pauseCamera; g.GameCamera = gameCamera; g.GameUI = gameUI; });
		Add<BunnyKillerShop>(game, s => s.enabled = false);
		Add<PauseMenu>(game, p => p.Game = game);
	}

	static void HighScores()
	{
		Common();
		string server = Environment.GetEnvironmentVariable("SCORES_URL") ?? "http://127.0.0.1:5080";
		GameObject board = Text("ScoreBoard", "");
		GameObject scores = Obj("HighScores");
		Add<GUIText>(scores);
		Add<HSController>(scores, h => { h._TextMesh = board; h.addScoreURL = server + "/Score.php?"; h.highscoreURL = server + "/Display.php"; });
		Add<PostScoreTest>(scores);
		Add<TopScores>(Obj("TopScores"));
	}

	static void Menus()
	{
		GameObject camera = Camera("MenuCamera", 10);
		GameObject menu = Obj("Menu");
		Add<LevelSelector>(menu);
		Add<MainMenu>(menu, m => m.GameCamera = camera.GetComponent<Camera>());
	}

	static void Prototype()
	{
		Common();
		Planet(false);
		GameObject camera = Camera("GameCamera", 9);
		Sphere(At(Obj("Rabbit", "Rabbit"), 1, 0, -4.9f), 0.3f);
		GameObject barrel = Sphere(At(Obj("Barrel", "PhysicsObject"), -1, 0, -6), 0.3f);
		Add<Rigidbody>(barrel);
		Add<Gun>(Obj("Gun"), g => { g.GameCamera = camera.GetComponent<Camera>(); g.BulletHitGround = hitGround; g.MetalSpark = Particles("MetalSpark"); g.BloodSplat = bloodSplat; g.RocketExplosion = Particles("RocketExplosion"); g.RabbitGib = gib; g.Rocket = rocket; });
	}

	static void Cowboy()
	{
		Camera("Camera", 10);
		Add<Blackbird>(At(Obj("Blackbird"), 0, 6, 0));
		GameObject target = At(Obj("Target"), 0, 3, 0);
		Add<DELETEME>(At(Obj("Satellite"), 3, 1, 0), d => d.Target = target);
		GameObject rabbit = Sphere(At(Obj("Rabbit"), -2, 0, 0), 0.3f);
		Add<SimpleTranslate>(rabbit, s => { s.Direction = new Vector3(1, 0, 0); s.Speed = 0.05f; });
		GameObject trigger = Sphere(Obj("Trigger"), 0.5f, true);
		Add<Renderer>(trigger, r => r.materials = new[] { Mat("Trigger") });
		Add<Trigger>(trigger);
		GameObject tumbleweed = Obj("Tumbleweed");
		Add<AutoDestroy>(tumbleweed, a => a.LifeTimer = 3);
		Add<ObjectSpawner>(Obj("Spawner"), s => s.SpawnObject = Asset(tumbleweed));
	}
}
