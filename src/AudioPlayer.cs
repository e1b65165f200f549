/*
 * Plays an intro clip and then a loop clip from two child audio sources, and keeps this object
 * alive across scene loads.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	public AudioSource introSource,loopSource;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
		introSource = transform.FindChild ("IntroSource").GetComponent<AudioSource> ();
		loopSource = transform.FindChild ("LoopSource").GetComponent<AudioSource> ();
		introSource.Play ();
		loopSource.PlayDelayed (5.9255f);
	}
}
