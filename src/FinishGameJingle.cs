/*
 * Caches the length of the attached AudioSource clip at start.
 */
using UnityEngine;

public class FinishGameJingle : MonoBehaviour {

	private float clipLength;
	private float audioTime;

	void Start () {
		clipLength = this.GetComponent<AudioSource> ().clip.length;
	}

	void Update () {

	}
}
