using UnityEngine;

/// <summary>
/// Sits on BackgroundMusic and plays the race music from the start until the finish.
/// </summary>
public class MusicManager : MonoBehaviour {
	public static MusicManager instance{get; private set;}

	void Start () {
		GetComponent<AudioSource> ().volume = GameManager.audioMultiplier;
		GetComponent<AudioSource> ().Play ();
	}

	public void StopMusic () {
		GetComponent<AudioSource> ().Stop ();
	}

	void Awake () {
		instance = this;
	}
}
