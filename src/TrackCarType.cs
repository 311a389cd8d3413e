using UnityEngine;

/// <summary>
/// The race settings chosen in the menus. One object holds them for the whole run and survives
/// scene loads.
/// </summary>
public class TrackCarType : MonoBehaviour {
	public static TrackCarType instance{get; private set;}

	public int carNum = 0;
	public int trackNum = 1;
	public int trackNat;
	public bool tournamentMode;
	public bool championshipMode;

	/// <summary>
	/// The weather name, spoken from Menu/CircuitType/, and the wind and rain of the track; TrackLoader
	/// fills them from the track file.
	/// </summary>
	public string trackPropriety;
	public int windStrength;
	public Vector3 windDirection;
	public int rainStrength;

	/// <summary>
	/// A tournament or championship in progress is the mode itself, read under these names.
	/// </summary>
	public bool inTournament { get { return tournamentMode; } }
	public bool inChampionship { get { return championshipMode; } }

	void Awake () {
		instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
