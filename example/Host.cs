// The host example: does the engine's part and no more. It builds the scene that is asked for or
// that the code loads, runs frames, and feeds the input read from standard input, one step a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Main and the steps it reads share state only through engine statics: Engine, Input, GUI, Screen
/// and the prefs file set in Start.
/// </summary>
public static class Host
{
	public static int Main(string[] args)
	{
		string scene = "Intro", platform = "WindowsPlayer", prefs = "player.prefs";
		// --platform and --prefs take the next argument, and any other argument becomes the scene,
		// so the last bare argument wins; a flag given last with no value throws.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--platform") platform = args[++i];
			else if (args[i] == "--prefs") prefs = args[++i];
			else scene = args[i];
		}
		// Enum.Parse throws on an unknown platform name, while an unknown scene makes Start return
		// false, and then Main exits with 1.
		if (!Start(scene, (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform), prefs)) return 1;
		string line;
		while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null) Do(line);
		Engine.Unload();
		return 0;
	}

	/// <summary>Sets up the platform and the prefs file, builds the first scene and runs its first frame.</summary>
	public static bool Start(string scene, RuntimePlatform platform, string prefsFile)
	{
		Application.platform = platform;
		PlayerPrefs.UseFile(prefsFile);
		Engine.BuildOrder = Scenes.BuildOrder;
		Engine.SceneBuilder = name =>
		{
			Console.WriteLine("[scene " + name + "]");
			return Scenes.Build(name);
		};
		if (Engine.LoadScene(scene))
		{
			// One frame runs here so the first scene has stepped once before the first input line
			// is read.
			Frame();
			return true;
		}
		Console.WriteLine("Unknown scene " + scene + "; scenes: " + string.Join(", ", Scenes.BuildOrder));
		return false;
	}

	public static void Frame()
	{
		Engine.Step();
		Input.EndFrame();
	}

	public static void Wait(float seconds)
	{
		// Stops early on quit. With a frame time of 0.02, waiting 0.1 runs frames at t = 0, 0.02,
		// 0.04, 0.06 and 0.08. The 1e-4 margin keeps a sum of about 0.09999999 from adding a sixth
		// frame. A wait of zero runs no frame.
		for (float t = 0; t < seconds - 1e-4f && !Engine.QuitRequested; t += Engine.FrameTime) Frame();
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any locale; bad text throws.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one input step.</summary>
	public static void Do(string line)
	{
		// Only spaces separate words, so a tab stays inside a word.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without an echo.
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		// The echoed "> step" lines are what Play.From and Play.Show in the tests split the output
		// on.
		Console.WriteLine("> " + line.Trim());
		// The rest keeps inner spaces, so button texts and tags may contain them.
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			// wait, key, hold and tilt index their arguments without a count check, so a missing
			// one throws.
			case "wait": Wait(Number(w[1])); break;
			case "click":
				float x, y;
				// "click 950 330" clicks that GUI point, and "click BACK" looks for a button
				// labelled BACK.
				if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) Click(x, y);
				else
				{
					// Searches the controls recorded in the last frame, and the first match wins;
					// a button with empty text, such as an image button, is matched by its style
					// name.
					GUIControl c = GUI.Controls.FirstOrDefault(b => b.kind == "Button" && (b.text == rest || (b.text == "" && b.style == rest)));
					if (c == null) Console.WriteLine("No button " + rest);
					else Click(c.rect.center.x, c.rect.center.y);
				}
				break;
			case "aim": Aim(rest); break;
			// The button number defaults to 0 (left). One frame runs, and the button stays down
			// across later frames until release.
			case "press": Input.SetMouseButton(w.Length > 1 ? (int)Number(w[1]) : 0, true); Frame(); break;
			case "release": Input.SetMouseButton(w.Length > 1 ? (int)Number(w[1]) : 0, false); Frame(); break;
			case "key": Hold(w[1], Engine.FrameTime); break;
			case "hold": Hold(w[1], Number(w[2])); break;
			// tilt and touch only set values; they take effect in the next step that runs frames.
			case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
			case "touch": Input.touchCount = (int)Number(w[1]); break;
			case "show": Show(); break;
			default: Console.WriteLine("Unknown step " + w[0]); break;
		}
	}

	static void Hold(string name, float seconds)
	{
		// An unknown key name throws, and names are case-sensitive.
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
		Input.SetKey(key, true);
		Wait(seconds);
		Input.SetKey(key, false);
	}

	// A left click at a GUI point (origin top left): pressed for one frame, let go in the next.
	static void Click(float x, float y)
	{
		// GUI y counts from the top and the mouse y from the bottom: with a height of 600, y 100
		// becomes 500, and GUI.Record converts it back.
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Input.SetMouseButton(0, true);
		Frame();
		Input.SetMouseButton(0, false);
		Frame();
	}

	// Puts the mouse over the nearest active object with the tag in front of the main camera, the
	// nearest one in plain view if there is one.
	static void Aim(string tag)
	{
		Camera cam = Camera.main;
		// Keeps targets in front of the camera (z > 0) whose screen point is inside the screen,
		// nearest first.
		GameObject[] targets = cam == null ? new GameObject[0] : GameObject.FindGameObjectsWithTag(tag)
			.Where(go => { Vector3 p = cam.WorldToScreenPoint(go.transform.position); return p.z > 0 && p.x >= 0 && p.x < Screen.width && p.y >= 0 && p.y < Screen.height; })
			.OrderBy(go => Vector3.Distance(go.transform.position, cam.transform.position)).ToArray();
		RaycastHit hit;
		// Prefers the nearest target a ray through its own screen point hits first, then falls
		// back to the nearest one in view.
		GameObject target = targets.FirstOrDefault(go => Physics.Raycast(cam.ScreenPointToRay(cam.WorldToScreenPoint(go.transform.position)), out hit) && hit.collider.gameObject == go)
			?? targets.FirstOrDefault();
		if (target == null) { Console.WriteLine("Nothing tagged " + tag + " in view"); return; }
		Input.mousePosition = cam.WorldToScreenPoint(target.transform.position);
		Console.WriteLine("Aiming at " + target.name + " " + Vector3.Distance(target.transform.position, cam.transform.position).ToString("F1", CultureInfo.InvariantCulture) + " away");
	}

	static void Show()
	{
		foreach (GUIControl c in GUI.Controls) Console.WriteLine("GUI " + c);
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			TextMesh mesh = go.GetComponent<TextMesh>();
			GUIText text = go.GetComponent<GUIText>();
			if (mesh != null) Console.WriteLine("TEXT " + go.name + ": " + mesh.text);
			if (text != null) Console.WriteLine("GUITEXT " + go.name + ": " + text.text);
		}
		// Root objects are listed even when inactive, and the list is marked as such.
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null))
		{
			Quaternion r = go.transform.rotation;
			Vector3 p = go.transform.position;
			Console.WriteLine("ROOT " + go.name + (go.activeSelf ? "" : " (inactive)")
				+ string.Format(CultureInfo.InvariantCulture, " at ({0:F2}, {1:F2}, {2:F2}) rot ({3:F3}, {4:F3}, {5:F3}, {6:F3})", p.x, p.y, p.z, r.x, r.y, r.z, r.w));
		}
		// Active objects are counted by name, for example "Bunny x3".
		Console.WriteLine("ACTIVE " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy).GroupBy(o => o.name).Select(g => g.Key + " x" + g.Count())));
	}
}
