/*
 * Plays one clip chosen at random from SplatClips when the object starts; the int range excludes
 * Count, so the index stays within the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class RabbitGibAudio : MonoBehaviour {

	public List<AudioClip> SplatClips = new List<AudioClip>();
	
	
	void Start () {
		var rnd = Random.Range(0, SplatClips.Count);
		audio.clip = SplatClips[rnd];
		audio.Play();
		
	}
	
	void Update () {
	
	}
}
