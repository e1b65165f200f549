/*
 * Creates the audio player from a prefab only when no object named AudioPlayer exists, so scene
 * loads don't duplicate the music.
 */
using UnityEngine;

public class PersistentObjectDaemon : MonoBehaviour {

	public GameObject audioPlayer;

	void Start () {
		if(!GameObject.Find ("AudioPlayer")){
			GameObject audio = Instantiate (audioPlayer) as GameObject;
			audio.name = "AudioPlayer";
		}
	}

}
