/*
 * Each test runs one scene through Play.Run with a semicolon-separated script of waits, clicks,
 * aims, key and button presses and shows, and then checks text in the run's output.
 * Play.Show(output, n) is called with n counting up in step with the script's show commands, and
 * Play.From looks at what follows a marker such as "> click BACK". The high-score test also starts
 * a local ScoreServer, posts one score to it over HTTP and stops it in a finally block, so the
 * port is released even when an assertion fails.
 */
using System;
using Xunit;

// J18, J22, J24, J25: rabbits, the high-score screen, the prototype gun and the small behaviours.
public class BehaviourTests
{
	[Fact]
	public void J18_SpawnersFillTheWorldUpToTwelveRabbits()
	{
		// The shows fall at 0, 1.9, 5.9 and 45.9 seconds: the count is 10 at the first two,
		// reaches 12 by 5.9 and is still 12 after another 40 seconds, so the spawners stop at
		// twelve rabbits.
		string output = Play.Run("BunnyIsland", "show;wait 1.9;show;wait 4;show;wait 40;show");
		Assert.Contains("Rabbit x10,", Play.Show(output, 1));
		Assert.Contains("Rabbit x10,", Play.Show(output, 2));
		Assert.Contains("Rabbit x12,", Play.Show(output, 3));
		Assert.Contains("Rabbit x12,", Play.Show(output, 4));
	}

	[Fact]
	public void J18_AKilledRabbitLeavesGibsBloodAnExplosionAndScreenBloodNearTheCamera()
	{
		string output = Play.Run("BunnyIsland", Play.Enter + "click NOT NOW;wait 1;aim Rabbit;press;wait 0.1;show");
		Assert.Contains("AudioSource.Play Splat on RabbitGib(Clone)", output);
		Assert.Contains("**>> Rabbit Killed", output);
		foreach (string left in new[] { "RabbitGib(Clone) x1", "BloodSplat(Clone) x1", "Explosion(Clone) x1", "BloodEmitter(Clone) x1" })
			Assert.Contains(left, Play.Show(output, 1));
	}

	[Fact]
	public void J18_AtAWorldsEndTheRemainingRabbitsDieByThemselves()
	{
		string shots = "aim AmmoCrate;press;release;wait 0.8;";
		// Play.Prefs sets ObjectiveIndex to 3 before the scene starts, and two shots at the ammo
		// crate, 0.8 seconds apart, are expected to complete that objective; after "Objective
		// Completed" the spawning is switched off and no rabbit is left ten seconds later.
		string output = Play.Run("BunnyIsland", Play.Enter + "click PLAY;wait 2;" + shots + shots + "wait 10;show", Play.Prefs(("ObjectiveIndex", 3)));
		Assert.Contains("Disabling Rabbit Spawing", Play.From(output, "Objective Completed"));
		Assert.DoesNotContain(", Rabbit x", Play.Show(output, 1));
	}

	[Fact]
	public async System.Threading.Tasks.Task J22_HighScoresShowTheServersListAndLeaveForTheIntro()
	{
		// Next(800) gives 0 to 799, so the port falls in 5100 to 5899, which makes a clash between
		// parallel or repeated runs less likely.
		int port = 5100 + new Random().Next(800);
		var server = ScoreServer.Start("http://127.0.0.1:" + port + "/");
		try
		{
			// The hash is the lowercase hex MD5 of the name, score and key text joined with no
			// separator: "Ann" + "42" + "mySecretKey".
			await new System.Net.Http.HttpClient().GetStringAsync("http://127.0.0.1:" + port + "/Score.php?Name=Ann&DeviceID=d1&Score=42&hash=" + Hash("Anh10foRbozrrVkp"));
			string output = Play.Run("FluffyTailsScreen", "wait 0.1;show;click BACK", null, "WindowsPlayer", "http://127.0.0.1:" + port);
			Assert.Contains("TEXT ScoreBoard: Ann 42", Play.Show(output, 1));
			Assert.Contains("GUITEXT HighScores: Ann 42", Play.Show(output, 1));
			Assert.Contains("[scene Intro]", Play.From(output, "> click BACK"));
		}
		finally { server.Stop(); }
		// The second run points at port 9 on the loopback address, where this test starts no
		// server, so the fetch is expected to fail: the error is logged, the loading text stays,
		// and Escape still returns to the intro.
		string offline = Play.Run("FluffyTailsScreen", "wait 0.1;show;key Escape", null, "WindowsPlayer", "http://127.0.0.1:9");
		Assert.Contains("There was an error getting the high score", offline);
		Assert.Contains("GUITEXT HighScores: Loading Scores", Play.Show(offline, 1));
		Assert.Contains("[scene Intro]", Play.From(offline, "> key Escape"));
	}

	static string Hash(string text)
	{
		// Convert.ToHexString gives uppercase digits, so the result is lowered to match the
		// expected hash format.
		return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}

	[Fact]
	public void J24_ThePrototypeGunShootsBulletsByTouchOrClickAndRocketsByRightClick()
	{
		// The script selects the weapon, fires at a rabbit by touch, clicks the screen centre at
		// 640, 360 for a ground hit, shoots the barrel with the left button, and then fires a
		// rocket with button 1.
		string output = Play.Run("Game", "show;click WEAPON;aim Rabbit;touch 1;wait 0.3;touch 0;wait 0.3;show;click 640 360;wait 0.3;show;"
			+ "aim PhysicsObject;press;release;wait 0.3;show;press 1;show;release 1;wait 0.5;show");
		Assert.DoesNotContain("ROOT Rabbit at", Play.Show(output, 2));
		Assert.Contains("RabbitGib(Clone) x1", Play.Show(output, 2));
		Assert.Contains("BloodSplat(Clone) x1", Play.Show(output, 2));
		Assert.Contains("GroundBulletHit(Clone)", Play.Show(output, 3));
		// The barrel's line differing between the third and fourth shows means the left-button
		// shot moved it.
		Assert.NotEqual(Play.Line(Play.Show(output, 3), "ROOT Barrel"), Play.Line(Play.Show(output, 4), "ROOT Barrel"));
		Assert.Contains("Rocket(Clone) x1", Play.Show(output, 5));
		Assert.Contains("Bullet fired", output);
		Assert.Contains("RocketExplosion(Clone) x1", Play.Show(output, 6));
	}

	[Fact]
	public void J25_CowboyBehavioursMoveSpawnAndTrigger()
	{
		string output = Play.Run("Cowboy", "show;wait 2.5;show;wait 3;show");
		Assert.Contains("Collided Rabbit", output);
		Assert.Contains("ROOT Rabbit (inactive)", Play.Show(output, 2));
		foreach (string mover in new[] { "ROOT Blackbird", "ROOT Satellite" })
			Assert.NotEqual(Play.Line(Play.Show(output, 1), mover), Play.Line(Play.Show(output, 2), mover));
		Assert.Contains("Tumbleweed(Clone) x1", Play.Show(output, 2));
		Assert.Contains("Tumbleweed(Clone) x1", Play.Show(output, 3));
	}

	[Fact]
	public void J25_WorldBehavioursRevealHintsAndNameTheWorld()
	{
		string output = Play.Run("BunnyIsland", "show;click 950 330;wait 3.5;show;wait 1;show");
		Assert.DoesNotContain("TEXT LevelNameText", Play.Show(output, 1));
		Assert.Contains("TEXT LevelNameText: The Bunny Forest", Play.Show(output, 2));
		Assert.DoesNotContain("TEXT ObjectiveHint", Play.Show(output, 2));
		Assert.Contains("TEXT ObjectiveHint: FOLLOW THE OBJECTIVES", Play.Show(output, 3));
	}
}
