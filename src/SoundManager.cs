using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance{get; private set;}

	/// <summary>
	/// Gives each hole and mud piece of the built track a looping source of its effect, so the
	/// hazard is heard before the car reaches it.
	/// </summary>
	public void CreateSounds () {
		for (int i = 0; i < GameManager.roadNum; i++) {
			string sfx;
			if (GameManager.instance.trackType[i] == GameManager.RoadType.StraightHole)
				sfx = "hole_sfx";
			else if (GameManager.instance.trackType[i] == GameManager.RoadType.StraightMud)
				sfx = "mud";
			else
				continue;
			PlayLoop (GameObject.Find ("Track" + i), "CarSfx/" + sfx);
		}
	}

	/// <summary>
	/// GameManager.YouWin destroys the object by its name, AmbientSound.
	/// </summary>
	public void CreateAmbientSound () {
		PlayLoop (new GameObject ("AmbientSound"), "Ambience/" + TrackCarType.instance.trackPropriety);
	}

	void PlayLoop (GameObject holder, string clipPath) {
		AudioSource source = holder.AddComponent<AudioSource> ();
		source.clip = Resources.Load (clipPath) as AudioClip;
		source.loop = true;
		source.volume = GameManager.audioMultiplier;
		source.Play ();
	}

	void Awake () {
		instance = this;
	}
}
