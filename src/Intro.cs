using UnityEngine;

public class Intro : MonoBehaviour {
	private bool hasPlayed;
	// Update is called once per frame
	void Update () {
		// hasPlayed skips the first frame, when the clip may not have started yet, so the scene
		// does not load at once.
		if (!GetComponent<AudioSource> ().isPlaying && hasPlayed) {
			Application.LoadLevel ("Loading");
		} else {
			hasPlayed = true;
		}
	}
}
