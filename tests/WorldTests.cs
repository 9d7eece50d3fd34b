/*
 * Plays the worlds in a child process to check the world-select screen, pause menu, store,
 * objective chain, multi-kills, kill counter, planet controls and editor keys. Each test reads
 * both the printed output and the saved prefs. GrenadePrefs owns the grenade launcher with 50
 * rounds and selects it. Throws repeats a centre click with 2.5 s after each, longer than the
 * two-second fuse WeaponTests checks. Count gives how often a text appears.
 */
using Xunit;

// J4-J10, J20, J26: a world's screens, its objectives and the saved progress.
public class WorldTests
{
	const string Grenades = "Grenade Launcher";

	static string GrenadePrefs(params (string, object)[] more)
	{
		// The three grenade pairs come first and the extra pairs are appended after them.
		var values = new System.Collections.Generic.List<(string, object)> { (Grenades, 1), (Grenades + "AmmoCount", 50), ("LastWeapon", Grenades) };
		values.AddRange(more);
		return Play.Prefs(values.ToArray());
	}

	static string Throws(int count)
	{
		// Throws(2) yields two click-and-wait pairs back to back; Throws(0) yields an empty
		// string.
		return string.Concat(System.Linq.Enumerable.Repeat("click 640 480;wait 2.5;", count));
	}

	[Fact]
	public void J4_AnUnlockedWorldStartsPlayFromItsSpinnerAndALockedOneShowsTheLock()
	{
		string open = Play.Run("BunnyIsland", "show;wait 1;show;click 950 330", Play.Prefs());
		Assert.Contains("ROOT PlaySpinner at", Play.Show(open, 1));
		// One second passes between the two shows, and the Planet line must change, so the planet
		// turns on the select screen.
		Assert.NotEqual(Play.Line(Play.Show(open, 1), "ROOT Planet"), Play.Line(Play.Show(open, 2), "ROOT Planet"));
		// Clicking the spinner at (950, 330) puts the forest into GAME.
		Assert.Contains("The Bunny Forest state:GAME", open);

		// Fresh prefs leave WesternPlanet locked: the lock icon is printed, the spinner is
		// inactive and the click starts no game.
		string locked = Play.Run("WesternPlanet", "show;click 950 330");
		Assert.Contains("[LockIcon]", locked);
		Assert.Contains("ROOT PlaySpinner (inactive)", locked);
		Assert.DoesNotContain("state:GAME", locked);
	}


	[Fact]
	public void J4_WorldButtonsLoadTheNeighboursOrTheIntroAndACompletedWorldShowsItsMark()
	{
		Assert.Contains("[scene WesternPlanet]", Play.Run("BunnyIsland", "click NextButton"));
		Assert.Contains("[scene BunnyIsland]", Play.Run("WesternPlanet", "click PrevButton"));
		Assert.Contains("[scene Intro]", Play.Run("BunnyIsland", "click 90 640"));
		Assert.Contains("[scene Intro]", Play.Run("BunnyIsland", "wait 0.3;key Escape"));
		Assert.DoesNotContain("CompletedMark", Play.Run("BunnyIsland", "show"));
		// The world's name plus Completed, set to 1, makes the mark appear once.
		Assert.Contains("CompletedMark x1", Play.Run("BunnyIsland", "show", Play.Prefs(("The Bunny ForestCompleted", 1))));
	}

	[Fact]
	public void J5_PauseMenuSavesProgressResumesAndLeaves()
	{
		string prefs = Play.Prefs();
		// Kill a rabbit, pause, resume, then pause, unpause and pause again, and go to SELECT
		// WORLD. Then enter play, pause a fourth time and leave through MAIN MENU. That is four
		// PAUSED states and two BunnyIsland loads.
		string output = Play.Run("BunnyIsland", Play.Enter + "click PLAY;wait 1;aim Rabbit;press;release;wait 0.5;key Escape;wait 0.5;show;"
			+ "click RESUME;wait 0.5;show;key Escape;wait 0.5;key Escape;wait 0.5;key Escape;wait 0.5;click SELECT WORLD;wait 0.1;"
			+ Play.Enter + "key Escape;wait 0.5;click MAIN MENU", prefs);
		// The single kill must be saved under BunnyIslandObjective01.
		Assert.Equal("1", Play.Read(prefs)["BunnyIslandObjective01"]);
		Assert.Contains("Button \"SELECT WORLD\"", Play.Show(output, 1));
		Assert.Contains("ROOT GameUI at", Play.Show(output, 2));
		Assert.Equal(4, Count(output, "state:PAUSED" + System.Environment.NewLine));
		Assert.Equal(2, Count(output, "[scene BunnyIsland]"));
		// Up to the first AudioController line after MAIN MENU, the last output must be the Intro
		// load.
		Assert.EndsWith("[scene Intro]", Play.From(output, "> click MAIN MENU").Split("AudioController")[0].Trim());

		string early = Play.Prefs(("BunnyIslandObjective01", 5));
		// Escape comes one second after the spinner click, shorter than the three seconds
		// Play.Enter waits for the first prompt. The saved 5 must stay as it is.
		Play.Run("BunnyIsland", "click 950 330;wait 1;key Escape;wait 0.5", early);
		Assert.Equal("5", Play.Read(early)["BunnyIslandObjective01"]);
	}

	static int Count(string text, string part)
	{
		// Splitting yields one more piece than matches: "a,b" split on "," gives 2 pieces, a count
		// of 1.
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void J6_StoreUnlocksTheWeaponsWhoseKillCountIsReached()
	{
		string prefs = Play.Prefs(("RabbitsKilled", 20));
		string output = Play.Run("BunnyIsland", Play.Enter + "click NOT NOW;wait 0.3;key Escape;wait 0.5;click BUNNY KILLER STORE;wait 0.2;show;"
			+ "click GRENADE LAUNCHER - 100 KILLS;wait 0.2;click ROCKET LAUNCHER - 20 KILLS;wait 0.2;show;click BACK;wait 0.3", prefs);
		Assert.Contains("Button \"CLUSTER BOMB LAUNCHER - 100 KILLS\"", Play.Show(output, 1));
		Assert.DoesNotContain("ROCKET LAUNCHER", Play.Show(output, 2));
		Assert.Contains("TEXT UnlockText: Rocket Launcher", Play.Show(output, 2));
		Assert.Equal("1", Play.Read(prefs)["Rocket Launcher"]);
		Assert.False(Play.Read(prefs).ContainsKey(Grenades));
		// Up to the first audio line after BACK, the output ends in the GAME state.
		Assert.EndsWith("state:GAME", Play.From(output, "> click BACK").Split("\nAudio")[0].Trim());

		// With StoreOpen already 1, the bar button at (1197, 637) opens the shop.
		string opened = Play.Run("BunnyIsland", Play.Enter + "click NOT NOW;wait 0.3;click 1197 637", Play.Prefs(("StoreOpen", 1)));
		Assert.Contains("state:SHOP", opened);
	}

	[Fact]
	public void J7_ObjectivePromptsResumeSavedProgressAndLeadToTheNext()
	{
		// With 19 of 20 saved, RESUME and one kill complete KILL 20 BUNNIES, and the next prompt
		// names COLLECT 10 CARROTS.
		string output = Play.Run("BunnyIsland", Play.Enter + "show;click RESUME;wait 1;aim Rabbit;press;release;wait 2.5;show",
			Play.Prefs(("BunnyIslandObjective01", 19)));
		Assert.Contains("Button \"RESUME\"", Play.Show(output, 1));
		Assert.Contains("Objective Completed KILL 20 BUNNIES", output);
		Assert.Contains("Label \"COLLECT 10 CARROTS\" [ObjectiveDesc]", Play.Show(output, 2));
	}

	[Fact]
	public void J7_AWorldsLastObjectiveUnlocksTheNextPlanetWhosePlayButtonLoadsIt()
	{
		string shots = "aim AmmoCrate;press;release;wait 0.8;";
		string prefs = Play.Prefs(("ObjectiveIndex", 3));
		// Two crate hits at the scare objective complete it and show NEW PLANET UNLOCKED. The
		// planet turns between the shows, and PLAY loads WesternPlanet.
		string output = Play.Run("BunnyIsland", Play.Enter + "click PLAY;wait 2;" + shots + shots + "wait 2.5;show;wait 1;show;click PLAY;wait 0.1", prefs);
		Assert.Contains("Objective Completed SCARE 3 BUNNIES", output);
		Assert.Contains("Label \"NEW PLANET UNLOCKED\"", Play.Show(output, 1));
		Assert.NotEqual(Play.Line(Play.Show(output, 1), "ROOT Planet"), Play.Line(Play.Show(output, 2), "ROOT Planet"));
		Assert.Contains("[scene WesternPlanet]", output);
		var saved = Play.Read(prefs);
		// Unlocking saves Bunny Western, marks the forest completed and moves ObjectiveWorldIndex
		// to 1.
		Assert.Equal("1", saved["Bunny Western"]);
		Assert.Equal("1", saved["The Bunny ForestCompleted"]);
		Assert.Equal("1", saved["ObjectiveWorldIndex"]);
	}

	[Fact]
	public void J7_NotNowAfterTheLastObjectiveGoesBackToFreePlay()
	{
		string shots = "aim AmmoCrate;press;release;wait 0.8;";
		// Choosing NOT NOW instead re-enables spawning, and the planet stays still across the
		// second.
		string output = Play.Run("BunnyIsland", Play.Enter + "click PLAY;wait 2;" + shots + shots + "wait 2.5;click NOT NOW;wait 0.1;show;wait 1;show",
			Play.Prefs(("ObjectiveIndex", 3)));
		Assert.Contains("Enabling Rabbit Spawing", Play.From(output, "> click NOT NOW"));
		Assert.Equal(Play.Line(Play.Show(output, 1), "ROOT Planet"), Play.Line(Play.Show(output, 2), "ROOT Planet"));
	}

	[Fact]
	public void J7_TheLastWorldEndsTheGame()
	{
		// The last world, index 4, at objective 2, with Captain Hook set to 1 as Bunny Western is
		// set when WesternPlanet unlocks. Fourteen throws reach THE END, whose click returns to
		// the Intro.
		string output = Play.Run("Pirates", Play.Enter + "click PLAY;wait 1;" + Throws(14) + "show;click THE END",
			GrenadePrefs(("ObjectiveWorldIndex", 4), ("ObjectiveIndex", 2), ("Captain Hook", 1)));
		Assert.Contains("Button \"THE END\"", Play.Show(output, 1));
		Assert.Contains("[scene Intro]", Play.From(output, "> click THE END"));
	}

	[Fact]
	public void J7_TheNinjaHundredKillsUnlockTheGrenadeLauncher()
	{
		// NinjaObject02 holds 99, so one kill reaches the hundred and must save the grenade
		// launcher as owned.
		string prefs = Play.Prefs(("ObjectiveWorldIndex", 3), ("ObjectiveIndex", 1), ("NinjaObject02", 99), ("NINJAS KILL BILL", 1));
		Play.Run("NinjaIsland", Play.Enter + "click RESUME;wait 1;aim Rabbit;press;release;wait 0.5", prefs);
		Assert.Equal("1", Play.Read(prefs)[Grenades]);
	}

	[Fact]
	public void J8_ATimedObjectiveFailsWhenItsTimeRunsOutAndCanBeRetried()
	{
		// Started with PLAY, the timed objective shows a label beginning 59.8 after 0.1 s, then
		// FAILED OBJECTIVE after 62 s. RETRY restarts the same objective.
		string output = Play.Run("SnowLand", Play.Enter + "click PLAY;wait 0.1;show;wait 62;show;click RETRY;wait 0.5",
			Play.Prefs(("ObjectiveWorldIndex", 2), ("Snow White", 1)));
		Assert.Contains("Label \"KILL 15 BUNNIES\" [ObjectiveTitle]", Play.Show(output, 1));
		Assert.Contains("Label \"59.8", Play.Show(output, 1));
		Assert.Contains("Label \"FAILED OBJECTIVE\"", Play.Show(output, 2));
		Assert.Contains("Starting Objective KILL 15 BUNNIES", Play.From(output, "> click RETRY"));
		// With NOT NOW no objective runs, so the same 62 s show no failure.
		Assert.DoesNotContain("FAILED OBJECTIVE", Play.Run("SnowLand", Play.Enter + "click NOT NOW;wait 62;show", Play.Prefs(("ObjectiveWorldIndex", 2), ("Snow White", 1))));
	}

	[Fact]
	public void J8_CarrotsCountTowardsTheirObjectiveAndAKillFailsAScareObjective()
	{
		// At 9 of 10 carrots, selecting the hand at (241, 637) and picking one carrot completes
		// the objective.
		string carrots = Play.Run("BunnyIsland", Play.Enter + "click RESUME;wait 1;click 241 637;wait 0.2;aim Carrot;press;release;wait 0.2",
			Play.Prefs(("ObjectiveIndex", 1), ("BunnyIslandObjective02", 9)));
		Assert.Contains("Objective Completed COLLECT 10 CARROTS", carrots);

		// A kill during the scare objective, index 3, must show FAILED OBJECTIVE.
		string scare = Play.Run("BunnyIsland", Play.Enter + "click PLAY;wait 1;aim Rabbit;press;release;wait 2.5;show", Play.Prefs(("ObjectiveIndex", 3)));
		Assert.Contains("Label \"FAILED OBJECTIVE\"", Play.Show(scare, 1));
	}

	[Fact]
	public void J8_DestroyingCratesSpawnsThemAndCompletesTheCrateObjective()
	{
		string shots = "aim AmmoCrate;press;release;wait 0.8;";
		string prefs = Play.Prefs(("ObjectiveIndex", 2));
		// At the crate objective, index 2, three crates exist before PLAY and six after 2 s of
		// play. Six hits then complete DESTROY 3 CRATES.
		string output = Play.Run("BunnyIsland", Play.Enter + "show;click PLAY;wait 2;show;" + shots + shots + shots + shots + shots + shots + "wait 1", prefs);
		Assert.Contains("AmmoCrate(Clone) x3", Play.Show(output, 1));
		Assert.Contains("AmmoCrate(Clone) x6", Play.Show(output, 2));
		Assert.Contains("Objective Completed DESTROY 3 CRATES", output);
		// Completing the crate objective saves the rocket launcher and StoreOpen as 1.
		Assert.Equal("1", Play.Read(prefs)["Rocket Launcher"]);
		Assert.Equal("1", Play.Read(prefs)["StoreOpen"]);
	}

	[Fact]
	public void J9_KillsCloseTogetherCountAsMultiKillsAndAreSaved()
	{
		string prefs = GrenadePrefs();
		// Twelve throws in free play. The saved counters must match exactly how many double and
		// triple kills were printed.
		string output = Play.Run("BunnyIsland", Play.Enter + "click NOT NOW;wait 1;" + Throws(12), prefs);
		Assert.Contains("You killed 2 rabbits", output);
		Assert.Contains("You killed 3 rabbits", output);
		Assert.Equal(Count(output, "You killed 2 rabbits").ToString(), Play.Read(prefs)["DoubleKills"]);
		Assert.Equal(Count(output, "You killed 3 rabbits").ToString(), Play.Read(prefs)["TripleKills"]);
	}

	[Fact]
	public void J10_TheKillCounterShowsAndSavesKillsAndTheEditorKeysAddKills()
	{
		string prefs = Play.Prefs(("RabbitsKilled", 7));
		string output = Play.Run("BunnyIsland", Play.Enter + "click NOT NOW;wait 1;show;aim Rabbit;press;release;wait 0.2;show", prefs);
		// Seven saved kills show as 7, but after one more kill the count shows as 08.
		Assert.Contains("TEXT Score: 7", Play.Show(output, 1));
		Assert.Contains("TEXT Score: 08", Play.Show(output, 2));

		string editor = Play.Prefs(("RabbitsKilled", 8));
		// On WindowsEditor, F1 to F3 raise 8 kills to 119. On the default WindowsPlayer the same
		// keys leave 119 unchanged.
		Play.Run("BunnyIsland", "key F1;key F2;key F3", editor, "WindowsEditor");
		Assert.Equal("119", Play.Read(editor)["RabbitsKilled"]);
		Play.Run("BunnyIsland", "key F1;key F2;key F3", editor);
		Assert.Equal("119", Play.Read(editor)["RabbitsKilled"]);
	}

	[Fact]
	public void J20_KeysTurnThePlanetOnWindowsAndTiltOnAndroid()
	{
		string start = Play.Enter + "click NOT NOW;wait 0.5;show;";
		// Arrow keys turn the planet on WindowsPlayer and tilt turns it on Android. On OSXPlayer
		// neither moves it.
		string keys = Play.Run("BunnyIsland", start + "hold UpArrow 0.5;show", Play.Prefs());
		Assert.NotEqual(Play.Line(Play.Show(keys, 1), "ROOT Planet"), Play.Line(Play.Show(keys, 2), "ROOT Planet"));
		string tilt = Play.Run("BunnyIsland", start + "tilt 0.5 0.2 0;wait 0.5;show", Play.Prefs(), "Android");
		Assert.NotEqual(Play.Line(Play.Show(tilt, 1), "ROOT Planet"), Play.Line(Play.Show(tilt, 2), "ROOT Planet"));
		string other = Play.Run("BunnyIsland", start + "hold UpArrow 0.5;tilt 0.5 0.2 0;wait 0.5;show", Play.Prefs(), "OSXPlayer");
		Assert.Equal(Play.Line(Play.Show(other, 1), "ROOT Planet"), Play.Line(Play.Show(other, 2), "ROOT Planet"));
	}

	[Fact]
	public void J26_F5ResetsProgressAndTheEditorsNumberKeysChangeTheSavedIndices()
	{
		string prefs = Play.Prefs(("RabbitsKilled", 50), ("Rocket Launcher", 1), ("Snow White", 1), ("ObjectiveIndex", 1));
		// On WindowsPlayer the number keys change nothing. On WindowsEditor they set world index
		// 1, objective index 2 and rocket ammo 100.
		Play.Run("BunnyIsland", Play.Enter + "key Alpha1;key Alpha2;key Alpha3", prefs);
		var saved = Play.Read(prefs);
		Assert.Equal("1", saved["ObjectiveIndex"]);
		Assert.False(saved.ContainsKey("ObjectiveWorldIndex") || saved.ContainsKey("Rocket LauncherAmmoCount"));
		Play.Run("BunnyIsland", Play.Enter + "key Alpha1;key Alpha2;key Alpha3", prefs, "WindowsEditor");
		saved = Play.Read(prefs);
		Assert.Equal(new[] { "1", "2", "100" }, new[] { saved["ObjectiveWorldIndex"], saved["ObjectiveIndex"], saved["Rocket LauncherAmmoCount"] });

		// F5 in the editor zeroes the kills, the rocket launcher, Snow White and the world index,
		// and the bar no longer shows the rocket icon.
		string output = Play.Run("BunnyIsland", Play.Enter + "key F5;wait 0.5;show", prefs, "WindowsEditor");
		saved = Play.Read(prefs);
		Assert.Equal(new[] { "0", "0", "0", "0" }, new[] { saved["RabbitsKilled"], saved["Rocket Launcher"], saved["Snow White"], saved["ObjectiveWorldIndex"] });
		Assert.DoesNotContain("Rocket LauncherIcon", Play.Show(output, 1));
	}
}
