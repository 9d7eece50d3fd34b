/*
 * Drives the game's own classes inside the test process rather than through a child process. Each
 * test either builds objectives and event listeners by hand or starts a scene through Host, then
 * advances time with Host.Frame and Host.Wait. It then inspects components found by tag or by
 * type. The constructor silences console output and seeds Unity's random generator, and Dispose
 * calls Engine.Unload after every test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// The game's own code run in this process, for what a player reaches through code the example
// doesn't type: the event hub, objectives, rabbit navigation, level generation, posting scores,
// unlocking every planet and the intro bunny's blink. One engine, so these run one at a time.
public class InProcessTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets its own prefs file from
	/// Play.Prefs, written with no keys.
	/// </summary>
	readonly string prefs = Play.Prefs();

	/// <summary>
	/// Console output goes to TextWriter.Null so the game's logging stays out of the test output.
	/// Seed 0 gives UnityEngine.Random the same sequence in every test, so random-driven counts
	/// repeat from run to run.
	/// </summary>
	public InProcessTests() { Console.SetOut(TextWriter.Null); UnityEngine.Random.seed = 0; }
	public void Dispose() { Engine.Unload(); }

	/// <summary>
	/// Returns the first component of type T that FindObjectOfType reports, or null cast to T when
	/// none is found.
	/// </summary>
	static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	[Fact]
	public void Events_ReachTheHandlersOfTheirTypeAndAHandlerMayRemoveItselfWhileCalled()
	{
		// Both counters must end at 1, each for a different reason: scared by self-removal, killed
		// by explicit removal.
		int scared = 0, killed = 0;
		Events.EventDelegate<RabbitScaredEvent> once = null;
		// The lambda reads its own captured variable, so it can hand the same delegate instance to
		// RemoveListener while it is being called. The second scare raise then reaches no handler.
		once = e => { scared++; Events.instance.RemoveListener(once); };
		Events.EventDelegate<RabbitKilledEvent> count = e => killed++;
		Events.instance.AddListener(once);
		Events.instance.AddListener(count);
		// Scare, scare, kill: only the first scare counts, and the kill reaches only the kill
		// handler, not the scare handler.
		Events.instance.Raise(new RabbitScaredEvent());
		Events.instance.Raise(new RabbitScaredEvent());
		Events.instance.Raise(new RabbitKilledEvent());
		// Once removed, the handler misses the fourth raise, so killed stays at 1: one kill
		// handled, one ignored.
		Events.instance.RemoveListener(count);
		Events.instance.Raise(new RabbitKilledEvent());
		Assert.Equal(1, scared);
		Assert.Equal(1, killed);
	}

	[Fact]
	public void Objectives_CompleteOnceFromRaisedEventsAndAKillFailsAScare()
	{
		PlayerPrefs.UseFile(prefs);
		int completed = 0, failed = 0;
		Events.EventDelegate<ObjectiveCompleteEvent> onComplete = e => completed++;
		Events.EventDelegate<ObjectiveFailedEvent> onFail = e => failed++;
		Events.instance.AddListener(onComplete);
		Events.instance.AddListener(onFail);
		try
		{
			// StoreID names the prefs key, which is set to 1 before the objective starts.
			KillRabbitsObjective kills = new KillRabbitsObjective("KILL 3") { NumberToKill = 3, StoreID = "Kills" };
			PlayerPrefs.SetInt("Kills", 1);
			kills.StartObjective();
			// Whether or not the stored 1 is counted, three kills reach the goal of 3. The
			// assertion then requires exactly one ObjectiveCompleteEvent.
			for (int i = 0; i < 3; i++) Events.instance.Raise(new RabbitKilledEvent());
			Assert.Equal(1, completed);
			Assert.True(kills.IsCompleted());

			ScareRabbitsObjective scare = new ScareRabbitsObjective("SCARE 2") { AmountToAchieve = 2 };
			// Scare, kill, scare: the kill in the middle must fail the objective once. Current
			// ends at 1, so the scare raised after the failure is not counted, and the goal of 2
			// is never reached.
			scare.StartObjective();
			Events.instance.Raise(new RabbitScaredEvent());
			Events.instance.Raise(new RabbitKilledEvent());
			Events.instance.Raise(new RabbitScaredEvent());
			Assert.Equal(1, failed);
			Assert.Equal(1, scare.Current);
			Assert.Equal(1, completed);

			ScareRabbitsObjective reached = new ScareRabbitsObjective("SCARE 1") { AmountToAchieve = 1 };
			reached.StartObjective();
			Events.instance.Raise(new RabbitScaredEvent());
			// Completed must still be 1, from the kill objective. Reaching the single scare and
			// then calling Reset must produce no completion event, even across the engine step and
			// the ten Update calls that follow.
			reached.Reset();
			Time.timeScale = 1;
			Engine.Step();
			for (int i = 0; i < 10; i++) reached.Update();
			Assert.Equal(1, completed);
		}
		finally
		{
			// Events.instance is reached statically rather than through this object, so the
			// handlers are removed in finally. A failed assertion must not leave them counting in
			// later tests.
			Events.instance.RemoveListener(onComplete);
			Events.instance.RemoveListener(onFail);
		}
	}

	[Fact]
	public void J17_ACrateHitTwiceInOneFrameExplodesOnce()
	{
		Host.Start("BunnyIsland", RuntimePlatform.WindowsPlayer, prefs);
		// Crates are looked up only after three seconds of play; the generation test also checks
		// them only after this wait.
		Host.Wait(3);
		int destroyed = 0;
		Events.EventDelegate<AmmoCrate.CrateDestroyedEvent> count = e => destroyed++;
		Events.instance.AddListener(count);
		AmmoCrate crate = GameObject.FindGameObjectWithTag("AmmoCrate").GetComponent<AmmoCrate>();
		// Two hits in the same frame, each of 100, must raise CrateDestroyedEvent only once.
		crate.TakeDamage(100);
		crate.TakeDamage(100);
		Events.instance.RemoveListener(count);
		Assert.Equal(1, destroyed);
	}

	[Fact]
	public void J18_ARabbitToldToNavigateMovesOverThePlanetToThePoint()
	{
		Host.Start("BunnyIsland", RuntimePlatform.WindowsPlayer, prefs);
		Host.Frame();
		Rabbit rabbit = GameObject.FindGameObjectWithTag("Rabbit").GetComponent<Rabbit>();
		Vector3 from = rabbit.transform.position;
		// The cross product with up is perpendicular to the start, and 0.3 of the start is added
		// to it. Normalizing and scaling by 5 puts the target on the radius-5 sphere, some way
		// round from the rabbit. Example: from (0,0,5), the cross product is (-5,0,0). Adding
		// (0,0,1.5) gives (-5,0,1.5), length ≈ 5.22. The target is then ≈ (-4.79,0,1.44).
		Vector3 target = Vector3.Normalize(Vector3.Cross(from, Vector3.up) + from * 0.3f) * 5;
		rabbit.NavigateToPosition(target);
		// The state is set after the destination. The later retarget calls only
		// NavigateToPosition, while the rabbit is already navigating.
		rabbit.SetState(Rabbit.RabbitState.NAVIGATING);
		Host.Wait(2);
		Assert.True(Vector3.Distance(rabbit.transform.position, from) > 1);
		Host.Wait(30);
		Assert.True(Vector3.Distance(rabbit.transform.position, target) < 0.3f);
		// A magnitude kept within 4.99–5.01 shows the rabbit travelled over the surface rather
		// than through the planet.
		Assert.InRange(rabbit.transform.position.magnitude, 4.99f, 5.01f);
		// The second point is the first pushed sideways by 0.2 of its perpendicular, then put back
		// on radius 5.
		Vector3 second = Vector3.Normalize(target + Vector3.Cross(target, Vector3.up) * 0.2f) * 5;
		rabbit.NavigateToPosition(second);
		Host.Frame();
		// One frame after the new destination, the rabbit must still be within 0.5 of the old
		// target, so the change does not make it jump.
		Assert.True(Vector3.Distance(rabbit.transform.position, target) < 0.5f);
		Host.Wait(30);
		Assert.True(Vector3.Distance(rabbit.transform.position, second) < 0.3f);
	}

	[Fact]
	public void J18_AScaredRabbitRaisesItsEventOnceAndCalmsFiveSecondsLaterFarFromTheCamera()
	{
		Host.Start("BunnyIsland", RuntimePlatform.WindowsPlayer, prefs);
		Host.Frame();
		int scared = 0;
		Events.EventDelegate<RabbitScaredEvent> count = e => scared++;
		Events.instance.AddListener(count);
		Rabbit rabbit = GameObject.FindGameObjectWithTag("Rabbit").GetComponent<Rabbit>();
		// Two SetScared calls in a row must raise one RabbitScaredEvent and switch the mesh to the
		// RabbitScared material.
		rabbit.SetScared(Vector3.zero);
		rabbit.SetScared(Vector3.zero);
		Events.instance.RemoveListener(count);
		Renderer mesh = rabbit.RabbitMesh.renderer;
		Assert.Equal(1, scared);
		Assert.Equal("RabbitScared", mesh.sharedMaterial.name);
		Host.Wait(4.5f);
		Assert.Equal("RabbitScared", mesh.sharedMaterial.name);
		Vector3 at = rabbit.transform.position;
		// The distance covered in this half second, still scared, is the reference speed for the
		// calm check below.
		Host.Wait(0.5f);
		float scaredRun = Vector3.Distance(at, rabbit.transform.position);
		// Waits up to 150 frames for the plain Rabbit material. By then the rabbit must be more
		// than 9 from the main camera and must cover less than half the scared distance in the
		// next half second.
		for (int frame = 0; frame < 150 && mesh.sharedMaterial.name != "Rabbit"; frame++) Host.Frame();
		Assert.True(Vector3.Distance(Camera.main.transform.position, rabbit.transform.position) > 9);
		Assert.Equal("Rabbit", mesh.sharedMaterial.name);
		at = rabbit.transform.position;
		Host.Wait(0.5f);
		Assert.True(Vector3.Distance(at, rabbit.transform.position) < scaredRun / 2);
	}

	[Fact]
	public void J13_AStrokedRabbitIsLovedForFourSeconds()
	{
		Host.Start("TutorialIsland", RuntimePlatform.WindowsPlayer, prefs);
		Host.Frame();
		Rabbit rabbit = GameObject.FindGameObjectWithTag("Rabbit").GetComponent<Rabbit>();
		// Animator speed 0.8 at 3.9 s and 1 at 4.1 s brackets a loved period of four seconds.
		rabbit.SetState(Rabbit.RabbitState.BEINGLOVED);
		Host.Wait(3.9f);
		Assert.Equal(0.8f, rabbit.RabbitAnimator.speed);
		Host.Wait(0.2f);
		Assert.Equal(1f, rabbit.RabbitAnimator.speed);
	}

	[Fact]
	public void J19_GenerationPlacesEverythingOnThePlanetAndCratesCanBeAddedInPlay()
	{
		Host.Start("BunnyIsland", RuntimePlatform.WindowsPlayer, prefs);
		Host.Frame();
		foreach (string placed in new[] { "Flower(Clone)", "Carrot(Clone)", "RabbitBase(Clone)", "RabbitSpawner(Clone)" })
			Assert.All(Engine.Objects.Where(o => o.name == placed), o => Assert.InRange(o.transform.position.magnitude, 4.99f, 5.01f));
		Host.Wait(3);
		// Crates sit 5.39–5.41 from the origin, 0.4 above the other placed objects.
		Assert.All(GameObject.FindGameObjectsWithTag("AmmoCrate"), c => Assert.InRange(c.transform.position.magnitude, 5.39f, 5.41f));
		LevelGenerator.Instance.SpawnCrates(2);
		// Five are expected after SpawnCrates(2); WorldTests' crate objective sees three crate
		// clones before any are destroyed.
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("AmmoCrate").Length);
	}

	[Fact]
	public void J22_PostedScoresAreStoredWithTheirHashAndShownInTheList()
	{
		// Next(800) gives 0–799, so the port falls in 6000–6799. SCORES_URL then points the game
		// at this local ScoreServer.
		int port = 6000 + new System.Random().Next(800);
		var server = ScoreServer.Start("http://127.0.0.1:" + port + "/");
		Environment.SetEnvironmentVariable("SCORES_URL", "http://127.0.0.1:" + port);
		try
		{
			Host.Start("FluffyTailsScreen", RuntimePlatform.WindowsPlayer, prefs);
			HSController scores = Find<HSController>();
			scores.StartCoroutine(scores.PostScores("Bo Peep", 7, "device-1"));
			scores.StartCoroutine(scores.PostScores("Cy", 9, "device-2"));
			// Both posts run as coroutines and get 2.5 s to finish. The scene is then loaded
			// again, and the fresh HSController's text must list Cy 9 before Bo Peep 7, higher
			// score first.
			Host.Wait(2.5f);
			Engine.LoadScene("FluffyTailsScreen");
			Host.Wait(0.1f);
			Assert.Contains("Cy 9\nBo Peep 7\n", Find<HSController>().guiText.text);
		}
		finally
		{
			// Cleared in finally so a failed assertion does not leave the URL set or the server
			// listening.
			Environment.SetEnvironmentVariable("SCORES_URL", null);
			server.Stop();
		}
	}

	[Fact]
	public void J26_UnlockAllPlanetsOpensEveryWorld()
	{
		PlayerPrefs.UseFile(prefs);
		// Writes through the file chosen by UseFile. Each world is then started with that same
		// file and must not report IsLocked.
		Objectives.UnlockAllPlanets();
		foreach (string world in new[] { "WesternPlanet", "SnowLand", "NinjaIsland", "Pirates" })
		{
			Host.Start(world, RuntimePlatform.WindowsPlayer, prefs);
			Assert.False(Game.Instance.IsLocked);
		}
	}

	[Fact]
	public void J25_TheIntroBunnyBlinksUntilItIsScared()
	{
		Host.Start("Intro", RuntimePlatform.WindowsPlayer, prefs);
		Renderer bunny = IntroBunny.Instance.renderer;
		string seen = "";
		// Material names from 150 frames are joined with spaces. Both a Bunny-to-BunnyBlink and a
		// BunnyBlink-to-Bunny change must appear, so the bunny closes its eyes and opens them
		// again.
		for (int i = 0; i < 150; i++)
		{
			Host.Frame();
			seen += bunny.sharedMaterial.name + " ";
		}
		Assert.Contains("Bunny BunnyBlink", seen);
		Assert.Contains("BunnyBlink Bunny", seen);
		Host.Do("click KILL");
		Host.Wait(1);
		Assert.Equal("BunnyScared", bunny.sharedMaterial.name);
	}
}
