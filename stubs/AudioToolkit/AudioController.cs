// Stand-in for the third-party audio toolkit's AudioController: there is no sound device, so it
// logs what it starts and stops and keeps the set of playing ids.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	public static readonly HashSet<string> Playing = new HashSet<string>();

	public static void Play(string id)
	{
		Playing.Add(id);
		Debug.Log("AudioController.Play " + id);
	}

	public static void Stop(string id)
	{
		Playing.Remove(id);
		Debug.Log("AudioController.Stop " + id);
	}

	public static void StopAll(float fadeOut)
	{
		Playing.Clear();
		Debug.Log("AudioController.StopAll " + fadeOut);
	}
}
