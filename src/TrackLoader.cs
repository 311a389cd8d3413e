using UnityEngine;

/// <summary>
/// Reads the header line of the chosen track file, the line TrackManager skips:
/// "Length,TerrainN,MudN,weather,windStrength,windDegrees,rainStrength", e.g.
/// "Short,Terrain1,Mud1,sunny,1,90,0". The first three feed the menu's circuit description; the
/// weather, wind and rain go to TrackCarType for the race.
/// </summary>
public class TrackLoader : MonoBehaviour {
	public static TrackLoader instance{get; private set;}

	public string trackLenght;
	public string trackGroundLevel;
	public string trackMudPresence;

	public void LoadFile () {
		TextAsset holdTxt = (TextAsset)Resources.Load ("_TracksTxt/track" + TrackCarType.instance.trackNum, typeof(TextAsset));
		string[] header = holdTxt.text.Split ('\n')[0].Split (',');
		trackLenght = header[0];
		trackGroundLevel = header[1];
		trackMudPresence = header[2];
		TrackCarType.instance.trackPropriety = header[3];
		TrackCarType.instance.windStrength = int.Parse (header[4]);
		TrackCarType.instance.windDirection = Quaternion.Euler (0, int.Parse (header[5]), 0) * Vector3.forward;
		TrackCarType.instance.rainStrength = int.Parse (header[6]);
	}

	/// <summary>
	/// Loads in Awake, so the race's weather is known before TrackManager.Start builds the track.
	/// </summary>
	void Awake () {
		instance = this;
		LoadFile ();
	}
}
