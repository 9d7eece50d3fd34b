/*
 * Plays worlds in a child process with prefs that already own and load weapons. It then checks
 * firing, ammo, explosions and crate drops through the printed output and the saved prefs. Armed
 * builds those prefs, and FreePlay enters play and dismisses the first objective prompt. Position
 * pulls one object's printed location from a chosen show step, so two moments can be compared.
 */
using Xunit;

// J11-J17: the weapon bar, each weapon and the ammo crates.
public class WeaponTests
{
	static string Armed(string weapon, int ammo, params (string, object)[] more)
	{
		// Marks the weapon as owned with 1, stores the ammo under the name plus AmmoCount, and
		// makes it LastWeapon. Extra pairs are written after these three.
		var values = new System.Collections.Generic.List<(string, object)> { (weapon, 1), (weapon + "AmmoCount", ammo), ("LastWeapon", weapon) };
		values.AddRange(more);
		return Play.Prefs(values.ToArray());
	}

	/// <summary>
	/// Play.Enter, then NOT NOW on the objective prompt and a 0.5 s pause.
	/// </summary>
	const string FreePlay = Play.Enter + "click NOT NOW;wait 0.5;";

	static string Position(string output, int show, string root)
	{
		// Takes the first "ROOT name at" line of the n-th show and cuts it at " rot", leaving only
		// the position text.
		return Play.Line(Play.Show(output, show), "ROOT " + root + " at").Split(" rot")[0];
	}

	[Fact]
	public void J11_TheBarSelectsWeaponsAndFiresOutsideItsZonesUntilAFiniteWeaponRunsOut()
	{
		string prefs = Armed("Rocket Launcher", 1);
		// One rocket: the click at (400, 600) falls in an ignore zone and does not fire. The click
		// at (640, 300) fires and uses the rocket, and the bar then shows the shotgun selected.
		// The click at (241, 637) selects the hand.
		string output = Play.Run("BunnyIsland", FreePlay + "wait 2;show;click 400 600;click 640 300;wait 0.5;show;click 241 637;wait 0.1", prefs);
		Assert.Contains("Label \"1\" [AmmoCount]", Play.Show(output, 1));
		Assert.Contains("Dont fire hit ignore rectangle.", Play.From(output, "> click 400 600"));
		Assert.Contains("Firing from rocket launcher", Play.From(output, "> click 640 300"));
		Assert.Contains("Button \"\" [WeaponSelected] <ShotgunIcon>", Play.Show(output, 2));
		Assert.Equal("0", Play.Read(prefs)["Rocket LauncherAmmoCount"]);
		Assert.Contains("Selecting Weapon : Hand", Play.From(output, "> click 241 637"));
	}

	[Fact]
	public void J12_ShotgunKillsRabbitsDamagesCratesPushesBodiesAndScaresNearItsLastPellet()
	{
		string prefs = Play.Prefs();
		string shot = "aim Rabbit;press;release;wait 1;";
		string rabbit = Play.Run("BunnyIsland", FreePlay + shot + shot + shot + shot + shot, prefs);
		Assert.Contains("Firing from shotgun", rabbit);
		// The saved RabbitsKilled must equal the number of kill lines printed over the five shots.
		Assert.Equal((rabbit.Split("**>> Rabbit Killed").Length - 1).ToString(), Play.Read(prefs)["RabbitsKilled"]);
		Assert.DoesNotContain("You killed 2", rabbit);

		// ObjectiveIndex 3 starts the forest's scare objective. The first crate hit must scare a
		// rabbit without exploding the crate; the second hit explodes it.
		string crate = Play.Run("BunnyIsland", Play.Enter + "click PLAY;wait 2;aim AmmoCrate;press;release;wait 0.8;show;aim AmmoCrate;press;release;wait 0.8", Play.Prefs(("ObjectiveIndex", 3)));
		string first = crate.Split("> aim AmmoCrate")[1];
		Assert.Contains("Setting rabbit scared", first);
		Assert.DoesNotContain("Explo_Grenade2", first);
		Assert.Contains("Explo_Grenade2", Play.From(crate, "> show"));

		string barrel = Play.Run("BunnyIsland", FreePlay + "show;aim PhysicsObject;press;release;wait 0.8;show");
		// The barrel's printed position must differ between the show before the shot and the show
		// after it.
		Assert.NotEqual(Position(barrel, 1, "Barrel"), Position(barrel, 2, "Barrel"));
	}

	[Fact]
	public void J13_HandStrokesRabbitsPicksCarrotsAndHoldsMoveableBodies()
	{
		string hand = "click 1190 610;wait 0.3;";
		string output = Play.Run("TutorialIsland", hand + "aim Rabbit;press;release;wait 0.2;show;aim Carrot;press;release;aim Moveable;press;wait 0.5;show;release;wait 0.5");
		Assert.Contains("AudioController.Play StrokeRabbit", output);
		Assert.Contains("BunnyLove(Clone) x1", Play.Show(output, 1));
		Assert.Contains("Animation.Play Carrot(Clone)", output);
		// Pressed on the box and held 0.5 s, the box is printed at (0, 0, -6).
		Assert.Contains("ROOT Box at (0.00, 0.00, -6.00)", Play.Show(output, 2));
	}

	[Fact]
	public void J14_RocketsExplodeOnContactDealingSixtyToACrateOrAfterFiveSeconds()
	{
		string output = Play.Run("BunnyIsland", FreePlay + "aim AmmoCrate;press;release;wait 0.8;click 399 637;wait 2.1;aim AmmoCrate;press;release;wait 1;show",
			Armed("Rocket Launcher", 5, ("LastWeapon", "Shotgun")));
		// With the shotgun as LastWeapon, the first hit does not explode the crate. After the
		// click at (399, 637), a rocket fires and its hit explodes the crate.
		Assert.DoesNotContain("Explo_Grenade2", output.Split("> click 399 637")[0]);
		Assert.Contains("Explo_Grenade2", Play.From(output, "Firing from rocket launcher"));
		Assert.Contains("RocketExplosion(Clone) x1", Play.Show(output, 1));

		// A rocket fired at the screen corner is still flying with no explosion 4.5 s later, and
		// has exploded a second after that.
		string sky = Play.Run("BunnyIsland", FreePlay + "wait 2.1;click 5 5;wait 4.5;show;wait 1;show", Armed("Rocket Launcher", 5));
		Assert.Contains("Rocket(Clone) x1", Play.Show(sky, 1));
		Assert.DoesNotContain("RocketExplosion", Play.Show(sky, 1));
		Assert.Contains("RocketExplosion(Clone) x1", Play.Show(sky, 2));
	}

	[Fact]
	public void J15_GrenadesBeepBounceAndExplodeAfterTwoSecondsKillingWhatIsNear()
	{
		string output = Play.Run("BunnyIsland", FreePlay + "click 640 300;wait 1.9;show;wait 0.3;show;wait 1", Armed("Grenade Launcher", 5));
		string flying = Play.From(output, "> click 640 300").Split("> show")[0];
		// Three beeps and at least one bounce must come before the first show at 1.9 s.
		Assert.Equal(3, flying.Split("AudioSource.Play Beep on Grenade(Clone)").Length - 1);
		Assert.Contains("AudioSource.Play Bounce on Grenade(Clone)", flying);
		Assert.Contains("Grenade(Clone) x1", Play.Show(output, 1));
		Assert.Contains("GrenadeExplosion(Clone) x1", Play.Show(output, 2));
		Assert.Contains("**>> Rabbit Killed", Play.From(output, "> wait 0.3"));

		// Grenades thrown left (x 400) and right (x 880) of the centre leave 3D sounds at a
		// negative and at a positive x.
		string aimed = Play.Show(Play.Run("BunnyIsland", FreePlay + "click 400 300;wait 2.1;click 880 300;wait 2.1;show", Armed("Grenade Launcher", 5)), 1);
		Assert.Matches("ROOT 3DAudio\\(Clone\\) at \\(-[1-9]", aimed);
		Assert.Matches("ROOT 3DAudio\\(Clone\\) at \\([1-9]", aimed);
	}

	[Fact]
	public void J16_ClusterBombsUseAmmoAndUnlockingOneShowsTheUnlockBanner()
	{
		string prefs = Armed("Cluster Bomb Launcher", 3);
		// Two clicks 0.1 s apart produce one bomb, leaving 2 of the 3 rounds saved. With 0 rounds,
		// no bomb appears.
		string output = Play.Run("BunnyIsland", FreePlay + "click 640 300;wait 0.1;click 640 300;wait 0.1;show", prefs);
		Assert.Contains("Firing from ClusterBombLauncher", output);
		Assert.Contains("ClusterBomb(Clone) x1", Play.Show(output, 1));
		Assert.Equal("2", Play.Read(prefs)["Cluster Bomb LauncherAmmoCount"]);
		Assert.DoesNotContain("ClusterBomb(Clone)", Play.Run("BunnyIsland", FreePlay + "click 640 300;wait 0.1;show", Armed("Cluster Bomb Launcher", 0)));

		// On WindowsEditor, F3 is one of the keys that add kills in WorldTests. After it, the
		// 100-kill store button must show the unlock banner.
		string store = Play.Run("BunnyIsland", FreePlay + "key F3;key Escape;wait 0.5;click BUNNY KILLER STORE;wait 0.2;click CLUSTER BOMB LAUNCHER - 100 KILLS;wait 0.2;show", Play.Prefs(), "WindowsEditor");
		Assert.Contains("TEXT UnlockBanner: NEW WEAPON UNLOCKED", Play.Show(store, 1));
	}

	[Fact]
	public void J17_ExplodingCratesGiveGrenadesRocketsOrNothing()
	{
		string shots = "aim AmmoCrate;press;release;wait 0.8;show;";
		string output = "";
		// Two runs, starting after 0.5 s and 2.5 s, each hit crates six times with both launchers
		// owned. Together they must show a grenade drop of 2–9, a rocket drop of 2–9, an empty
		// crate and a crate explosion.
		foreach (string wait in new[] { "0.5", "2.5" })
			output += Play.Run("BunnyIsland", FreePlay + "wait " + wait + ";" + shots + shots + shots + shots + shots + shots, Play.Prefs(("Rocket Launcher", 1), ("Grenade Launcher", 1)));
		Assert.Matches("Label \"\\+[2-9] GRENADES\" \\[AmmoPickup\\]", output);
		Assert.Matches("Label \"\\+[2-9] ROCKETS\" \\[AmmoPickup\\]", output);
		Assert.Contains("Label \"EMPTY\" [AmmoPickup]", output);
		Assert.Contains("CrateExplosion(Clone)", output);
	}
}
