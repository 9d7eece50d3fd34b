using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Plays the host example as a player would: a scene, typed steps on standard input, a prefs file.
public static class Play
{
	public static string Prefs(params (string key, object value)[] values)
	{
		string path = Path.Combine(Path.GetTempPath(), "bk-" + Guid.NewGuid() + ".prefs");
		File.WriteAllLines(path, values.Select(v => (v.value is int ? "I" : "S") + "\t" + Uri.EscapeDataString(v.key) + "\t" + Uri.EscapeDataString(v.value.ToString())));
		return path;
	}

	public static Dictionary<string, string> Read(string prefs)
	{
		return File.ReadAllLines(prefs).Select(l => l.Split('\t')).ToDictionary(p => Uri.UnescapeDataString(p[1]), p => Uri.UnescapeDataString(p[2]));
	}

	public static string Run(string scene, string steps, string prefs = null, string platform = "WindowsPlayer", string scoresUrl = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), scene, "--platform", platform, "--prefs", prefs ?? Prefs() }) start.ArgumentList.Add(arg);
		if (scoresUrl != null) start.Environment["SCORES_URL"] = scoresUrl;
		using (Process p = Process.Start(start))
		{
			p.StandardInput.Write(steps.Replace(";", "\n"));
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Xunit.Assert.DoesNotContain("EXCEPTION", output);
			return output;
		}
	}

	/// <summary>The output from the last occurrence of the marker on.</summary>
	public static string From(string output, string marker = "> show")
	{
		return output.Substring(output.LastIndexOf(marker));
	}

	/// <summary>What the n-th show step printed (from 1).</summary>
	public static string Show(string output, int n)
	{
		return output.Split("\n> show")[n].Split("\n> ")[0];
	}

	/// <summary>The first line of the text that starts so.</summary>
	public static string Line(string text, string start)
	{
		return Array.Find(text.Split('\n'), l => l.StartsWith(start));
	}

	/// <summary>Enters play on a world: the play spinner, then the first objective prompt.</summary>
	public const string Enter = "click 950 330;wait 3;";
}
