/*
 * Spawns two silent audio objects under "Car" on Awake, one playing a nation clip and one a region
 * clip, each picked from a digit of TrackCarType's trackNum.
 */
using UnityEngine;

public class JingleManager : MonoBehaviour {
	public static JingleManager instance{get; private set;}
	public GameObject jinglePrefab;
	AudioClip nationJingle;
	AudioClip regionJingle;

	int trackNum;

	void Awake () {
		InstantiateJingle ();
		
		instance = this;
	}

	public void InstantiateJingle () {
		trackNum = TrackCarType.instance.trackNum;
		
		GameObject car = GameObject.Find ("Car");
		
		// trackNum 7 formats as "07", giving na 0 and cr 7, so Loops/Loop1 and Loops/Arm8 load.
		// From 100 up, only the first two digits count.
		int na = int.Parse (trackNum.ToString("00").Substring(0,1));
		int cr = int.Parse (trackNum.ToString ("00").Substring (1, 1));
		
		nationJingle = Resources.Load ("Loops/Loop" + (na + 1)) as AudioClip;
		regionJingle = Resources.Load ("Loops/Arm" + (cr + 1)) as AudioClip;

		GameObject newJingleN = Instantiate (jinglePrefab, car.transform.position, Quaternion.identity) as GameObject;
		// YouWin looks up this name and the "JingleRegion" name below to mute both objects.
		newJingleN.name = "JingleNation";
		newJingleN.transform.parent = car.transform;
		newJingleN.GetComponent<AudioSource> ().volume = 0;
		newJingleN.GetComponent<AudioSource> ().clip = nationJingle;
		newJingleN.GetComponent<AudioSource> ().Play ();

		GameObject newJingleR = Instantiate (jinglePrefab, car.transform.position, Quaternion.identity) as GameObject;
		newJingleR.name = "JingleRegion";
		newJingleR.transform.parent = car.transform;
		newJingleR.GetComponent<AudioSource> ().volume = 0;
		newJingleR.GetComponent<AudioSource> ().clip = regionJingle;
		newJingleR.GetComponent<AudioSource> ().Play ();
	}
}
