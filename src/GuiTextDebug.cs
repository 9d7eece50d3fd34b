using UnityEngine;

/// <summary>
/// Writes a debug line.
/// </summary>
public static class GuiTextDebug {

	public static void debug(string text) {
		Debug.Log(text);
	}
}
