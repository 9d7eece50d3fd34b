/*
 * Runs the game as a child process through Play.Run for the intro, tutorial, loading screen, bunny
 * heaven and prototype menus. Each test then checks the printed output and the prefs file left
 * behind. Steps are typed as semicolon-separated commands and echoed as "> step" lines. Play.Show
 * and Play.From cut out the output of one step, and Play.Read reads back the saved prefs.
 */
using System;
using Xunit;

// J1-J3, J21-J23: the menus, the tutorial, the loading screen and the screens beside the worlds.
public class MenuTests
{
	[Fact]
	public void J1_KillScaresAndKillsTheIntroBunnyThenLoadsTheTutorialOnlyOnAFirstPlay()
	{
		string first = Play.Run("Intro", "click KILL;wait 3;show;wait 1.2");
		Assert.Contains("AudioSource.Play Scream on IntroBunny", first);
		// Only the text from the KILL click up to the final 1.2 s wait is kept, about the first
		// three seconds. No gibs may appear there.
		Assert.DoesNotContain("RabbitGib", Play.From(first, "> click KILL").Split("> wait 1.2")[0]);
		string killed = Play.From(first, "> wait 1.2");
		Assert.Contains("AudioSource.Play Splat on RabbitGib(Clone)", killed);
		// Prefs are fresh, with no PlayedTutorial key, so the kill leads to the tutorial.
		Assert.Contains("[scene TutorialIsland]", killed);

		// With PlayedTutorial saved as 1, the same click leads to BunnyIsland instead.
		string again = Play.Run("Intro", "click KILL;wait 4.2", Play.Prefs(("PlayedTutorial", 1)));
		Assert.Contains("[scene BunnyIsland]", again);
	}

	[Fact]
	public void J1_ExtrasOpensTheHighScoresAndExitQuits()
	{
		Assert.Contains("[scene FluffyTailsScreen]", Play.Run("Intro", "click EXTRAS"));
		string exit = Play.Run("Intro", "click EXIT;show");
		Assert.Contains("Application.Quit", exit);
		// Steps are echoed as "> step", so a missing "> show" means the step after EXIT never ran.
		Assert.DoesNotContain("> show", exit);
	}

	/// <summary>
	/// A click at (1190, 610) followed by 0.3 s, used here to advance the tutorial's panels.
	/// </summary>
	const string Next = "click 1190 610;wait 0.3;";

	[Fact]
	public void J2_TutorialStepsThroughItsPanelsAndSavesThatItWasPlayed()
	{
		string prefs = Play.Prefs();
		// Panels with a carrot pick and a rabbit shot between them. The three shows capture the
		// first panel, the panel with eight crates and the last panel with GO.
		string output = Play.Run("TutorialIsland", Next + "show;" + Next + "aim Carrot;press;release;wait 0.3;" + Next + Next + "show;" + Next
			+ "aim Rabbit;press;release;wait 0.5;show;" + Next, prefs);
		Assert.DoesNotContain("Button \"\" []", Play.Show(output, 1));
		Assert.Contains("Animation.Play Carrot(Clone)", output);
		Assert.Contains("AmmoCrate(Clone) x8", Play.Show(output, 2));
		Assert.Contains("TEXT NextText: GO", Play.Show(output, 3));
		Assert.Contains("[scene LoadingScreen]", output);
		Assert.Contains("Setting state ...... The Bunny Forest state:VIEWING", output);
		Assert.Equal("1", Play.Read(prefs)["PlayedTutorial"]);
	}

	[Fact]
	public void J2_EscapeGoesToTheIntroThroughTheLoadingScreenAndF2ClearsSavedData()
	{
		// F2 must delete RabbitsKilled from the file.
		string prefs = Play.Prefs(("RabbitsKilled", 5));
		string output = Play.Run("TutorialIsland", "key F2;key Escape;wait 0.2", prefs);
		Assert.False(Play.Read(prefs).ContainsKey("RabbitsKilled"));
		// LoadingScreen's index must lie between 0 and Intro's, so it is printed and printed
		// first; an index of -1 fails the range.
		Assert.InRange(output.IndexOf("[scene LoadingScreen]"), 0, output.IndexOf("[scene Intro]"));

		// Leaves the tutorial midway, goes through the intro's KILL into BunnyIsland and play, and
		// shoots a rabbit. The objective label must then read 1–9 of 20.
		string left = Play.Run("TutorialIsland", Next + Next + "aim Carrot;press;release;wait 0.3;" + Next + Next + Next + "key Escape;wait 0.5;click KILL;wait 4.2;"
			+ Play.Enter + "click PLAY;wait 1.5;aim Rabbit;press;release;wait 1;show", Play.Prefs(("PlayedTutorial", 1)));
		Assert.Matches("Label \"[1-9] / 20\"", Play.Show(left, 1));
	}

	[Fact]
	public void J3_TheLoadingScreenLoadsTheLevelItIsGiven()
	{
		string output = Play.Run("TutorialIsland", "hold Escape 0.1");
		// The two scene lines must be adjacent, with only a newline between them.
		Assert.Contains("[scene LoadingScreen]" + Environment.NewLine + "[scene Intro]", output);
	}

	[Fact]
	public void J21_BunnyHeavenShowsTheSavedStatsAndTheTotalPlayingTime()
	{
		// The saved TimeSpan is shown as days : hours : minutes : seconds. Fresh prefs give 0 : 0
		// : 0 : 0, and 1.02:03:04 gives 1 : 2 : 3 : 4.
		Assert.Contains("Label \"0 : 0 : 0 : 0\"", Play.Run("BunnyHeaven", "show"));
		string prefs = Play.Prefs(("RabbitsKilled", 12), ("DoubleKills", 3), ("TripleKills", 2), ("TotalPlayingTime", "1.02:03:04"));
		string output = Play.Run("BunnyHeaven", "show;click BACK", prefs);
		foreach (string shown in new[] { "12", "3", "2", "1 : 2 : 3 : 4" }) Assert.Contains("Label \"" + shown + "\" [ObjectivesTitle]", output);
		Assert.Contains("[scene FluffyTailsScreen]", output);
	}

	[Fact]
	public void J21_PlayingAWorldAddsItsTimeToTheSavedTotal()
	{
		string prefs = Play.Prefs(("TotalPlayingTime", "1.02:03:04"));
		Play.Run("BunnyIsland", "wait 1", prefs);
		TimeSpan total = TimeSpan.Parse(Play.Read(prefs)["TotalPlayingTime"]);
		// After one second of play the total must grow, but by no more than a minute.
		Assert.InRange(total, TimeSpan.Parse("1.02:03:04"), TimeSpan.Parse("1.02:04:04"));
		Assert.True(total > TimeSpan.Parse("1.02:03:04"));
	}

	[Fact]
	public void J23_PrototypeMenusLoadTheirLevelsAndTouchesMoveTheCamera()
	{
		Assert.Contains("[scene Game]", Play.Run("MainMenu", "click PLAY"));
		Assert.Contains("[scene Cowboy]", Play.Run("MainMenu", "click NEXT"));
		Assert.Contains("[scene Intro]", Play.Run("MainMenu", "key Escape"));
		// Two touches and a tilt leave MenuCamera at (0, 0, -7).
		string tilted = Play.Run("MainMenu", "touch 2;tilt 0 0 0.5;wait 0.5;show");
		Assert.Contains("ROOT MenuCamera at (0.00, 0.00, -7.00)", tilted);
		string three = Play.Run("MainMenu", "touch 3;wait 0.5;show;wait 0.6");
		// Three touches load Game, but not within the first 0.5 s.
		Assert.DoesNotContain("[scene", Play.Show(three, 1));
		Assert.Contains("[scene Game]", three);
	}
}
