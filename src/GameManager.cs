/*
 * Runs the race scene's per-frame state. Each frame it turns touches into one-frame tap flags,
 * works out time and score from raceTime and damageAmount, times the short immunity and mud
 * states, and repeats voice prompts after idle periods. Three spoken menus (tournament, finished
 * tournament and pause) follow one pattern: Tab or a single tap steps to the next option and plays
 * its clip from a Resources folder picked by language, while Space, Return or a double tap
 * confirms it. Init must run before the route arrays are used, Start sets langFolder, and YouWin
 * ends the race once.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Drives Update's branches: Start, Drive and Finish get idle voice prompts, Finish also
	/// accepts the retry and quit keys, and Escape pauses only in Assest, AutoPilot and Drive.
	/// </summary>
	public enum CarStatus {Weather,Instructions,Instructions_,PressEnter,EngineStart,Semaphore,Semaphore_,Start,Drive,Assest,AutoPilot,Finish,Explosion};
	public enum Language {Italian,English};
	public enum TournamentMenu {None,NextTrack,ReturnMenu};
	public enum PauseMenu {None,Resume,ReturnMenu,Restart};
	public enum RoadType {GoStraight, StraightHole, StraightMud, TurnLeft, TurnRight, UpHill, DownHill, Jump, Nothing};
	public enum RoadDegree {Hard, Medium, Low};
	public enum RoadAltitude {High,Medium,Little};
	public CarStatus carStatus = CarStatus.PressEnter;
	public Language language = Language.English;
	/// <summary>
	/// Set in Awake to whichever GameManager woke last. Update reads raceTime and damageAmount
	/// through this reference, which is the same object as long as only one GameManager exists.
	/// </summary>
	public static GameManager instance{get; private set;}

	static public float audioMultiplier = 0.33f;
	
	/// <summary>
	/// Sets the size of the five route arrays in Init and the score ceiling. With 90 roads the best
	/// score is 90 * 7 = 630.
	/// </summary>
	public static int roadNum = 90;
	public bool isMobile;
	public bool singleTouchPress;
	public bool doubleTouchPress;
	public bool tripleTouchPress;
	/// <summary>
	/// Latch that keeps one contact from raising a new tap flag every frame; it resets only when no
	/// finger is down.
	/// </summary>
	private bool touchPress;

	public static bool debugDisableVoices;

	//===================== PAUSE MENU SYSTEM ======================//
	public bool isGamePaused = false;
	public PauseMenu pauseMenu = PauseMenu.None;
	public TournamentMenu tournamentMenu = TournamentMenu.None;

	//===================== ROUTE SYSTEM ======================//

	public RoadType[] trackType;
	/// <summary>
	/// Like trackType, this array and the three below get roadNum entries in Init, indexed 0 to
	/// roadNum - 1.
	/// </summary>
	public RoadDegree[] trackDegree;
	public RoadAltitude[] trackAltitude;
	public int[] roadActualDegree;
	public int[] roadDegreeCar;
	public int actualTrackPos;
	public int actualTrackRot;
	public bool followCarRot;
	//===================== CAR STATUS ======================//
	public float carDistanceLeft;
	public float carDistanceRight;
	public float assestTimer;
	public float autoPilotTimer;
	public float wheelAngle;
	public float actualWheelAngle;
	public float slideAngle;
	public float actualSlideAngle;
	public float actualSpeed;
	public float actualRPM;
	public int actualGear;
	public float midAirMultiplier;
	public float carDistanceSum;
	public Vector3 centerOfActualTrack;
	public float timeWithoutInput;

	//===================== MUSIC ENGINE ======================//
	public bool musicEnabled;
	public bool goalSwitch;
	public bool isRaceStarted;
	public float raceTime;

	public int damageAmount;
	public bool waitForSpeech;

	/// <summary>
	/// Update clears this once immuneTimer passes 0.1 s. The timer only counts while the flag stays
	/// true and drops back to 0 as soon as it is false.
	/// </summary>
	public bool isImmune;
	public float immuneTimer;

	public bool carHasMud;
	/// <summary>
	/// Update only resets this. Mud ends on the frame it is seen above 3, for example at 4, and the
	/// counter returns to 0.
	/// </summary>
	public int carMudTimer;

	public int curvesWithoutIncidents;
	public bool holeIncident;

	public GameObject engineSound;
	public GameObject dirtSound;
	public GameObject dirtSoundMud;
	public GameObject asphaltSound;

	public GameObject pauseMenuPrefab;

	//===================== TOURNAMENT ======================//
	public bool tournamentMenuActive;
	public bool tournamentMenuActiveFinished;
	public bool tournamentSayOneTime;

	public int raceMin;
	public int raceSec;
	public int finalScore;

	/// <summary>
	/// Resource folder suffix, "-en" or "-it", chosen in Start. Every spoken menu clip path is
	/// "Sfx" + this + a clip name.
	/// </summary>
	string langFolder;
	/// <summary>
	/// Makes YouWin act only on its first call in a scene.
	/// </summary>
	bool gameWon;



	// Use this for initialization
	public void Init () {
		// Replaces any existing arrays with new ones filled with defaults (GoStraight, Hard, High
		// and zeros, the first enum members), so calling Init again wipes the route. The skybox
		// call needs SkyboxManager.instance to exist already.
		trackType = new RoadType[roadNum];
		trackDegree = new RoadDegree[roadNum];
		trackAltitude = new RoadAltitude[roadNum];
		roadActualDegree = new int[roadNum];
		roadDegreeCar = new int[roadNum];
		SkyboxManager.instance.ApplySkybox ();
	}

	void Update () {
		// The finger count on the first frame of contact picks the flag. If a second finger lands
		// a frame later, singleTouchPress has already fired and the latch blocks doubleTouchPress.
		if (Input.touchCount > 0 && !touchPress) {
			if (Input.touchCount == 3) {
				tripleTouchPress = true;
			} else if (Input.touchCount == 2) {
				doubleTouchPress = true;
			} else if (Input.touchCount == 1) {
				singleTouchPress = true;
			}
			touchPress = true;
		}
		// The latch clears only once every finger is lifted; the flags themselves are one-frame
		// pulses, cleared at the end of Update.
		if (Input.touchCount == 0) {
			singleTouchPress = false;
			doubleTouchPress = false;
			tripleTouchPress = false;
			touchPress = false;
		}

		// Example: raceTime 125.4 gives raceMin 2 and raceSec 5 (125.4 % 60 = 5.4, floored).
		raceMin = (int)Mathf.Floor (instance.raceTime/60);
		raceSec = (int)Mathf.Floor (instance.raceTime%60);
		// Example with 90 roads: raceTime 125.4 rounds to 125, and damageAmount 20 gives 630 - 125
		// - 20 = 485. Nothing stops the result from going negative.
		finalScore = (roadNum * 7) - Mathf.RoundToInt (instance.raceTime) - instance.damageAmount;

		// Time.deltaTime is 0 while Time.timeScale is 0, so a pause freezes this timer and
		// raceTime alike.
		if (isImmune) {
			immuneTimer += Time.deltaTime; 
			if (immuneTimer > 0.1f) {
				isImmune = false;
			}
		} else {
			immuneTimer = 0;
		}

		if (carHasMud) {
			if (carMudTimer > 3) {
				carMudTimer = 0;
				carHasMud = false;
			}
		}

		carDistanceSum = carDistanceLeft + carDistanceRight;

		// Outside Finish, any key or a joystick X value of at least 0.1 resets the idle timer.
		// Inside Finish it grows with frame time, but not while waitForSpeech is set.
		if (!(carStatus == CarStatus.Finish)) {
			if (Input.anyKey || Input.GetAxis ("Joystick X") >= 0.1f) {
				timeWithoutInput = 0;
			}
		} else {
			if(!waitForSpeech) {
				timeWithoutInput += Time.deltaTime;
			}
		}

		if (isRaceStarted) {
			raceTime += Time.deltaTime;
		}

		// Each prompt resets the timer, so it repeats on a fixed period for as long as the player
		// stays idle: 8 s in Start, 4 s in Drive.
		if (carStatus == CarStatus.Start){
			if (timeWithoutInput > 8) {
				AudioManager.instance.Speak (AudioManager.Speech.PressEnter,0);
				timeWithoutInput = 0;
			}
		} else if (carStatus == CarStatus.Drive){
			if (timeWithoutInput > 4) {
				AudioManager.instance.Speak (AudioManager.Speech.UseArrowKeys,0);
				timeWithoutInput = 0;
			}
		} else if (carStatus == CarStatus.Finish){
			if (timeWithoutInput > 8) {
				if (TrackCarType.instance.tournamentMode && damageAmount > 80){
					AudioManager.instance.Speak (AudioManager.Speech.PressToMenu,0);
				} else if (TrackCarType.instance.championshipMode && damageAmount > 80) {
					AudioManager.instance.Speak (AudioManager.Speech.PressToMenu,0);
				} else {
					AudioManager.instance.Speak (AudioManager.Speech.PressToMenu,0);
				}
				timeWithoutInput = 0;
			}

			// Space or Return is checked with GetKey, so holding it reloads the race through the
			// "Loading" scene. Escape returns to "Menu". A championship inside tournament mode
			// gets neither key here.
			if (!TrackCarType.instance.tournamentMode) {
				//RETRY
				if ( Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.Return) ) {
					Application.LoadLevel ("Loading");
				}
				//QUIT
				if (Input.GetKeyDown (KeyCode.Escape)) {
					Application.LoadLevel ("Menu");
				}
			} else {
				if (!TrackCarType.instance.championshipMode){
					//RETRY
					if ( Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.Return) ) {
						Application.LoadLevel ("Loading");
					}
					//QUIT
					if (Input.GetKeyDown (KeyCode.Escape)) {
						Application.LoadLevel ("Menu");
					}
				}
			}

			// With damage over 80, the same retry and quit keys work in tournament and
			// championship modes whatever the branch above allowed.
			if (TrackCarType.instance.tournamentMode && damageAmount > 80) {
				if (Input.GetKeyDown (KeyCode.Escape)) {
					Application.LoadLevel ("Menu");
				}
				if ( Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.Return) ) {
					Application.LoadLevel ("Loading");
				}
			} else if (TrackCarType.instance.championshipMode && damageAmount > 80) {
				if (Input.GetKeyDown (KeyCode.Escape)) {
					Application.LoadLevel ("Menu");
				}
				if ( Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.Return) ) {
					Application.LoadLevel ("Loading");
				}
			}

		}

		// Tab or a single tap moves None to NextTrack, NextTrack to ReturnMenu and ReturnMenu back
		// to NextTrack, each time announcing the option now selected.
		if (tournamentMenuActive) {
			switch (tournamentMenu) {

			case TournamentMenu.None:
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						// Random.Range with ints excludes the maximum, so English picks variant 0
						// or 1, for example "Sfx-en/Menu/next_track_1". Italian always uses the
						// single unnumbered clip.
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/Menu/next_track_" + Random.Range (0, 2)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/Menu/next_track") as AudioClip;
					}

					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();

					tournamentMenu = TournamentMenu.NextTrack;
				}
				break;

			case TournamentMenu.NextTrack:
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/Menu/save_exit_" + Random.Range (0, 2)) as AudioClip;
					} else { 
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/Menu/save_exit") as AudioClip;
					}

					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();

					tournamentMenu = TournamentMenu.ReturnMenu;
				}
				if ((Input.GetKeyDown (KeyCode.Space)) || (Input.GetKeyDown (KeyCode.Return)) || doubleTouchPress) {
					// Confirming NextTrack advances trackNum itself, saves it as the resume point
					// for the active mode, then reloads the race.
					TrackCarType.instance.trackNum += 1;
					if (TrackCarType.instance.tournamentMode) {
						PlayerPrefs.SetInt ("inTournament", 1);
						PlayerPrefs.SetInt ("tournamentTrack", TrackCarType.instance.trackNum);
					}
					if (TrackCarType.instance.championshipMode) {
						PlayerPrefs.SetInt ("inChampionship", 1);
						PlayerPrefs.SetInt ("championshipTrack", TrackCarType.instance.trackNum);
					}
					Application.LoadLevel ("Loading");
				}
				break;

			case TournamentMenu.ReturnMenu:
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/Menu/next_track_" + Random.Range (0, 2)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/Menu/next_track") as AudioClip;
					}

					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();

					tournamentMenu = TournamentMenu.NextTrack;
				}
				if ((Input.GetKeyDown (KeyCode.Space)) || (Input.GetKeyDown (KeyCode.Return)) || doubleTouchPress) {
					// Saves the same next-track number without changing trackNum, so a later
					// session resumes at the following track, then goes to the main menu.
					if (TrackCarType.instance.tournamentMode) {
						PlayerPrefs.SetInt ("inTournament", 1);
						PlayerPrefs.SetInt ("tournamentTrack", TrackCarType.instance.trackNum + 1);
					}
					if (TrackCarType.instance.championshipMode) {
						PlayerPrefs.SetInt ("inChampionship", 1);
						PlayerPrefs.SetInt ("championshipTrack", TrackCarType.instance.trackNum + 1);
					}
					Application.LoadLevel ("Menu");
				}
				break;
			}
		}

		// The prompt plays once, guarded by tournamentSayOneTime. Escape then wipes the saved
		// progress of whichever mode is active.
		if (tournamentMenuActiveFinished) {
			if (!tournamentSayOneTime) {
				if (language == Language.English) {
					pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/press_to_menu_" + Random.Range(0,2)) as AudioClip;
				} else {
					pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/press_to_menu") as AudioClip;
				}

				pauseMenuPrefab.GetComponent<AudioSource> ().Play ();
				tournamentSayOneTime = true;
			}

			if ((Input.GetKeyDown (KeyCode.Escape))) {
				if (TrackCarType.instance.inTournament){
					PlayerPrefs.SetInt("tournamentFinalScore", 0);
					PlayerPrefs.SetInt("tournamentTrackGoal", 0);
					PlayerPrefs.SetInt("tournamentTrack", 0);
					PlayerPrefs.SetInt ("inTournament", 0);
				}
				if (TrackCarType.instance.inChampionship) {
					PlayerPrefs.SetInt("championshipFinalScore", 0);
					PlayerPrefs.SetInt("championshipTrackGoal", 0);
					PlayerPrefs.SetInt("championshipTrack", 0);
					PlayerPrefs.SetInt ("inChampionship", 0);
				}
				Application.LoadLevel ("Menu");
			}
		}

		// Escape toggles the pause only during active driving states, using Time.timeScale to tell
		// paused from running. Pausing always restarts the menu at None.
		if ((Input.GetKeyDown (KeyCode.Escape))) {
			if (carStatus == CarStatus.Assest || carStatus == CarStatus.AutoPilot || carStatus == CarStatus.Drive) {
				if (Time.timeScale > 0) {
					pauseMenu = PauseMenu.None;
					if (language == Language.English) {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/pause_" + Random.Range(0,2)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/pause") as AudioClip;
					}
					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();
					isGamePaused = true;
					Time.timeScale = 0;
				} else {
					isGamePaused = false;
					Time.timeScale = 1;
				}
			}
		}

		// Tab or a single tap moves None to Resume, then ReturnMenu, then Restart, then back to
		// Resume. At None, confirming does nothing, so the player must first step to an option.
		if (isGamePaused) {
			switch (pauseMenu) {
			case PauseMenu.None:	
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						// Resume has three English variants, Random.Range(0, 3) giving 0, 1 or 2.
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/resume_game_" + Random.Range (0, 3)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/resume_game") as AudioClip;
					}
					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();
					pauseMenu = PauseMenu.Resume;
				}
				break;
			case PauseMenu.Resume:			
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/return_menu_" + Random.Range(0,2)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/return_menu") as AudioClip;
					}
					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();
					pauseMenu = PauseMenu.ReturnMenu;
				}
				if ((Input.GetKeyDown (KeyCode.Space)) || (Input.GetKeyDown (KeyCode.Return)) || doubleTouchPress) {
					isGamePaused = false;
					Time.timeScale = 1;
				}
				break;
			case PauseMenu.ReturnMenu:
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/restart_" + Random.Range(0,2)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/restart") as AudioClip;
					}
					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();
					pauseMenu = PauseMenu.Restart;
				}
				if ((Input.GetKeyDown (KeyCode.Space)) || (Input.GetKeyDown (KeyCode.Return)) || doubleTouchPress) {
					// Time.timeScale persists across scene loads, so it is set back to 1 before
					// leaving; otherwise the next scene would start frozen.
					Time.timeScale = 1;
					Application.LoadLevel ("Menu");
				}
				break;
			case PauseMenu.Restart:
				if ((Input.GetKeyDown (KeyCode.Tab)) || singleTouchPress) {
					if (language == Language.English) {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/resume_game_" + Random.Range(0,3)) as AudioClip;
					} else {
						pauseMenuPrefab.GetComponent<AudioSource> ().clip = Resources.Load ("Sfx" + langFolder + "/resume_game") as AudioClip;
					}
					pauseMenuPrefab.GetComponent<AudioSource> ().Play ();
					pauseMenu = PauseMenu.Resume;
				}
				if ((Input.GetKeyDown (KeyCode.Space)) || (Input.GetKeyDown (KeyCode.Return)) || doubleTouchPress) {
					Time.timeScale = 1;
					Application.LoadLevel ("Loading");
				}
				break;
			}

			// These four references are used without null checks while paused, so all of them must
			// be assigned and still alive.
			engineSound.GetComponent<AudioSource>().mute = true;
			dirtSound.GetComponent<AudioSource>().mute = true;
			dirtSoundMud.GetComponent<AudioSource>().mute = true;
			asphaltSound.GetComponent<AudioSource>().mute = true;
		} else {
			// Unity's bool test on a GameObject is false once the object is destroyed, so unmuting
			// skips sound objects that are gone.
			if (engineSound) {
				engineSound.GetComponent<AudioSource>().mute = false;
			}
			if (dirtSound) {
				dirtSound.GetComponent<AudioSource>().mute = false;
			}
			if (dirtSoundMud) {
				dirtSoundMud.GetComponent<AudioSource>().mute = false;
			}
			if (asphaltSound) {
				asphaltSound.GetComponent<AudioSource>().mute = false;
			}
		}

		// Clearing here, after every menu above has read the taps, makes each tap count for one
		// frame only. Scripts that update after this one in the same frame see false.
		singleTouchPress = false;
		doubleTouchPress = false;
		tripleTouchPress = false;
	}

	public void Start () {
		// Runs before the first Update, so langFolder is set before any menu clip loads. Changing
		// language later does not change the folder.
		switch (language) {
			case Language.English: langFolder = "-en"; break;
			case Language.Italian: langFolder = "-it"; break;
			default: langFolder = "-en"; break;
		}

		// Writes the in-progress flag for whichever mode TrackCarType reports, checking tournament
		// first.
		if (TrackCarType.instance.inTournament){
			PlayerPrefs.SetInt ("inTournament",1);
		} else if (TrackCarType.instance.inChampionship){
			PlayerPrefs.SetInt ("inChampionship",1);
		}
	}

	void Awake () {
		// On any platform other than the macOS editor this starts false and turns true only on
		// iPhone builds. In that editor the value from the Inspector is kept.
		if (Application.platform != RuntimePlatform.OSXEditor ) {
			isMobile = false;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			isMobile = true;
		}

		// Set last, after isMobile, and never cleared, so the reference points at the most
		// recently awakened GameManager.
		instance = this;
	}
	public void YouWin(){
		if (!gameWon) {
			// Music stops and the finish jingle plays before carStatus becomes Finish, which
			// switches Update to the finish prompts and retry keys.
			MusicManager.instance.StopMusic ();
			// These Finds expect objects with exact names, including "(Clone)". A missing
			// "FinishJingle" would throw before gameWon is set.
			GameObject.Find ("FinishJingle").GetComponent<AudioSource> ().Play ();
			AudioManager.instance.trackFinished = true;
			// Starting the coroutine by name requires a coroutine method called GameFinish on
			// AudioManager. It runs on that object, not on this one.
			AudioManager.instance.StartCoroutine ("GameFinish");
			isRaceStarted = false;
			carStatus = CarStatus.Finish;
			// These names match the objects JingleManager creates. Each is looked up twice, and a
			// missing one is skipped.
			if (GameObject.Find ("JingleNation")) {
				GameObject.Find ("JingleNation").GetComponent<AudioSource> ().mute = true;
			}
			if (GameObject.Find ("JingleRegion")) {
				GameObject.Find ("JingleRegion").GetComponent<AudioSource> ().mute = true;
			}
			Destroy (GameObject.Find ("CheeringPeople(Clone)"));
			Destroy (GameObject.Find ("AmbientSound"));
			Destroy (GameObject.Find ("WindSound"));
			Destroy (GameObject.Find ("AsphaltSound"));
			Destroy (GameObject.Find ("DirtSound"));
			Destroy (GameObject.Find ("BackgroundMusic"));
			gameWon = true;
		}
	}
}
