/*
 * Runs an audio-only game menu as a per-frame state machine. Update turns keyboard keys or one-,
 * two- and three-finger touches into Tab, Space/Return and Escape actions, branches on phase and
 * on the main, tournament and championship sub-states, and starts coroutines that load spoken
 * clips from Resources and play them on this object's AudioSource. The shared flag said records
 * that the current phase's prompt has started, so each prompt starts once until a transition
 * helper or a finishing coroutine clears it. Circuit, vehicle and mode choices are copied to the
 * TrackCarType singleton, and tournament or championship progress is written to PlayerPrefs,
 * before the "loading" clip ends and the Loading scene is loaded. Awake sets instance, the
 * saved-progress flags and the mobile flag, and Start builds the language folder that every voice
 * clip path depends on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Needs an AudioSource on its own GameObject for voices and engine sounds, and one on the main
/// camera whose volume Update fades in at start and out when leaving for a level.
/// </summary>
public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// Decides the clip folder suffix in Start and whether clip names get a random numbered
	/// variant; only English appends the "_N" variant suffix.
	/// </summary>
	public enum Language
	{
		Italian,
		English
	}

	/// <summary>
	/// Top-level menu state that Update switches on each frame. The intro runs Voiceover,
	/// UseHeadphones, Welcome and MenuInstructions in order, then MainPhase leads into circuit,
	/// vehicle, start and loading phases.
	/// </summary>
	public enum Phase
	{
		Voiceover,
		UseHeadphones,
		Welcome,
		MenuInstructions,
		MainPhase,
		TournamentPhase,
		ChampionshipPhase,
		SelCircuitPhase,
		SelCircuit2Phase,
		CircuitDescription,
		ConfirmCircuit,
		SelVehiclePhase,
		VehicleDescription,
		MotorSound,
		ConfirmVehicle,
		StartRace,
		ChannelCheck,
		ReadyToStart,
		GoToLevel,
		Instructions,
		BuyGame,
		TournamentDemo,
		Credits
	}	
	
	/// <summary>
	/// Items of the main menu. Tab or a one-finger tap steps forward and Shift+Tab steps back; with
	/// a Full game the cycle is SingleRace, Tournament, Championship, HowToPlay, Credits, and other
	/// game types add BuyGame after Credits.
	/// </summary>
	public enum MainPhase
	{
		SingleRace,
		Tournament,
		Championship,
		HowToPlay,
		Credits,
		BuyGame
	}
	
	/// <summary>
	/// Resume is only offered when inTournament was read as set from PlayerPrefs; otherwise Update
	/// forces New.
	/// </summary>
	public enum TournamentPhase
	{
		Resume,
		New
	}
	
	public enum ChampionshipPhase
	{
		Resume,
		New
	}
	
	/// <summary>
	/// Limits which circuits and vehicles Tab cycling reaches, and whether Tournament and
	/// Championship open their menus (Full) or play a locked message.
	/// </summary>
	public enum GameType
	{
		Demo,
		BackerDemo,
		Full
	}
	
	public Language language = Language.English;
    public GameType gameType = GameType.BackerDemo;
	private static float defaultVolume = 0.75f;
	/// <summary>
	/// Seconds added after a whole clip before a coroutine moves on.
	/// </summary>
	private static float pauseAmount = 0.5f;
	/// <summary>
	/// Shorter gap used in the description coroutines between a label clip and the value clip that
	/// follows it.
	/// </summary>
	private static float sayPauseAmount = 0.25f;	
	/// <summary>
	/// Read in Awake to mute this object's AudioSource; SayWordPan checks GameManager's field of
	/// the same name instead of this one.
	/// </summary>
	public static bool debugDisableVoices;
	//Mobile
	public bool isMobile = false;
	/// <summary>
	/// Each gesture flag is true for one frame only, on the frame a touch begins: single acts like
	/// Tab, double like Space/Return, triple like Escape.
	/// </summary>
	public bool singleTouchPress = false;
    public bool doubleTouchPress = false;
    public bool tripleTouchPress = false;
    /// <summary>
    /// Latches after the first touch frame so fingers added later do not raise another gesture
    /// until every finger has lifted.
    /// </summary>
    private bool touchPress = false;
	//Others
	public Phase phase;
	public MainPhase mainPhase;
	public TournamentPhase tournamentPhase;
	public ChampionshipPhase championshipPhase;
	/// <summary>
	/// True once the current phase's prompt coroutine has started, so Update does not restart it
	/// every frame; Go* helpers and finishing coroutines reset it.
	/// </summary>
	public bool said = false;
	/// <summary>
	/// Target phase used by GoNext and passed to SayClipAndGoNext in the intro phases.
	/// </summary>
	public Phase nextPhase;
	public MainPhase nextMainPhase;
	/// <summary>
	/// tournamentMode and championshipMode record the path chosen in this menu session;
	/// inTournament and inChampionship instead mean saved progress exists, read from PlayerPrefs in
	/// Awake.
	/// </summary>
	public bool tournamentMode = false;
	public bool inTournament = false;
	public int tournamentTrack;
	public bool championshipMode = false;
	public bool inChampionship = false;
	public int championshipTrack;
	/// <summary>
	/// Chosen nation: 0 means nothing chosen yet and plays a generic prompt; other values are 1 to
	/// 8 or 11 depending on the game type.
	/// </summary>
	public int selCircuitPhase = 0;
	/// <summary>
	/// Chosen track within the nation, 1 to 5 for ordinary nations and only 1 for nation 11; 0
	/// means none chosen.
	/// </summary>
	public int selCircuit2Phase = 0;
	/// <summary>
	/// Chosen vehicle, 1 to 11, or 0 for none; TrackCarType.carNum is always this value minus one.
	/// </summary>
	public int vehiclePhase = 0;
	/// <summary>
	/// Switches ConfirmCircuit between its confirm prompt and the offer to hear a description;
	/// vehicleDesc does the same for ConfirmVehicle.
	/// </summary>
	public bool circuitDesc;
	public bool vehicleDesc;
	/// <summary>
	/// Set by VehicleMotorRumble; while true Update raises the engine pitch and then lowers pitch
	/// and volume, and when false Update resets them.
	/// </summary>
	public bool engineDecreasePitch = false;
	/// <summary>
	/// Starting pitch and volume of the engine ramp; Update restores these values whenever the ramp
	/// is off.
	/// </summary>
	public float enginePitch = 1f;
	public float engineVolume = 2f;
	/// <summary>
	/// Current menu background volume before GameManager.audioMultiplier is applied; rises to 0.2
	/// at start and falls during GoToLevel.
	/// </summary>
	public float audioMenuVolume = 0f;
	/// <summary>
	/// Becomes true once the fade-in reaches 0.2, after which Update stops writing the fade-in
	/// volume.
	/// </summary>
	public bool audioMenuIncrease = false;
	/// <summary>
	/// True while the engine ramp is still climbing; cleared once pitch passes 3.
	/// </summary>
	public bool engineAccelerate = true;
	/// <summary>
	/// True when a new tournament was chosen, so GoToLevel writes fresh tournament progress instead
	/// of reading the saved one.
	/// </summary>
	public bool newTournament = false;
	/// <summary>
	/// True for a new championship; decides the start prompts and whether GoToLevel resets or
	/// restores the saved championship.
	/// </summary>
	public bool newChampionship = false;
	/// <summary>
	/// Set by VehicleMotorRumble once the engine sample and a short pause have elapsed; the
	/// MotorSound phase then moves on to ConfirmVehicle.
	/// </summary>
	public bool waitForMotorSound = false;
	//Language
	public string langFolder;
	/// <summary>
	/// Static, so it lasts across scene loads in one run; once the SingleRace item has been
	/// reached, later loads of this menu skip the intro and jump from Voiceover straight to
	/// MainPhase.
	/// </summary>
	public static bool alreadyReadInstructions = false;

    /// <summary>
    /// Assigned in Awake; if more than one MenuManager wakes, the last one wins.
    /// </summary>
    public static MenuManager instance { get; private set; }

    /// <summary>
    /// Runs before the first Update, so langFolder is set before any clip path is built; any other
    /// language value falls back to the English folder.
    /// </summary>
    private void Start()
    {
        switch (language)
        {
            case Language.English:
                langFolder = "-en";
                break;
            case Language.Italian:
                langFolder = "-it";
                break;
            default:
                langFolder = "-en";
                break;
        }
    }

    /// <summary>
    /// One menu frame: detect a touch gesture, shape the engine sound, fade the camera music, run
    /// the current phase, then clear the gesture flags so each gesture acts in one frame only.
    /// </summary>
    public void Update()
    {
        // Only the first frame with fingers down counts; touchPress blocks further gestures until
        // all fingers lift.
        if (Input.touchCount > 0 && touchPress == false)
        {
            // The finger count on that first frame picks the gesture: two fingers landing together
            // give a double press, but one finger followed a frame later by a second gives a
            // single press.
            if (Input.touchCount == 3)
                tripleTouchPress = true;
            else if (Input.touchCount == 2)
                doubleTouchPress = true;
            else if (Input.touchCount == 1)
                singleTouchPress = true;
            touchPress = true;
        }
        // All fingers lifted: clear every flag so the next touch can raise a new gesture.
        if (Input.touchCount == 0)
        {
            singleTouchPress = false;
            doubleTouchPress = false;
            tripleTouchPress = false;
            touchPress = false;
        }

        // Engine ramp: pitch rises 3 per second from 1, so it passes 3 after about 0.67 s; then
        // pitch falls about 1.1 per second and volume 1.2 per second from 2, scaled by
        // GameManager.audioMultiplier.
        if (engineDecreasePitch == true)
        {
            if (engineAccelerate == true)
            {
                enginePitch += Time.deltaTime * 3f;
                if (enginePitch > 3f)
                    engineAccelerate = false;
            }
            else
            {
                enginePitch -= Time.deltaTime / 0.9f;
                engineVolume -= Time.deltaTime * 1.2f;
            }
            GetComponent<AudioSource>().pitch = enginePitch;
            GetComponent<AudioSource>().volume = engineVolume * GameManager.audioMultiplier;
        }
        else
        {
            // Ramp off: restore the start values and set a fixed pitch of 1 and volume of 0.66,
            // which is not scaled by the audio multiplier.
            engineAccelerate = true;
            enginePitch = 1f;
            engineVolume = 2f;
            GetComponent<AudioSource>().pitch = 1f;
            GetComponent<AudioSource>().volume = 0.66f;
        }
        // Fade-in of the camera's menu audio: adding deltaTime/5 each frame raises the volume 0.2
        // per second, so it reaches 0.2 after about one second; the volume is written before the
        // increment, so it lags one frame.
        if (audioMenuIncrease == false)
        {
            Camera.main.GetComponent<AudioSource>().volume = audioMenuVolume * GameManager.audioMultiplier;
            if (audioMenuVolume < 0.2f)
            {
                audioMenuVolume += Time.deltaTime / 5f;
            }
            else
            {
                audioMenuIncrease = true;
            }
        }
        // While leaving for a level, the menu audio fades down at the same 0.2 per second rate
        // used for the fade-in.
        if (phase == Phase.GoToLevel)
        {
            Camera.main.GetComponent<AudioSource>().volume = audioMenuVolume * GameManager.audioMultiplier;
            audioMenuVolume -= Time.deltaTime / 5f;
        }
        switch (phase)
        {
            // Intro prompts use SayClipAndGoNext, which advances to nextPhase by itself after the
            // clip; Space, Return or a double tap skip ahead at once, because GoNext stops the
            // running coroutine.
            case Phase.Voiceover:
                nextPhase = Phase.UseHeadphones;
                if (said == false)
                {
                    // The third element is the number of English variants: 2 here picks
                    // "voiceover_0" or "voiceover_1".
                    object[] parameters = new object[3] { "voiceover", nextPhase, 2 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || this.doubleTouchPress)
                    GoNext();
                // On a return to this menu the intro is skipped; the coroutine started above is
                // stopped again at once by GoNext.
                if (alreadyReadInstructions == true)
                {
                    nextPhase = Phase.MainPhase;
                    GoNext();
                }
                break;
            case Phase.UseHeadphones:
                nextPhase = Phase.Welcome;
                if (said == false)
                {
                    object[] parameters = new object[3] { "headphones",  nextPhase, 3 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || this.doubleTouchPress)
                    GoNext();
                break;
            case Phase.Welcome:
                nextPhase = Phase.MenuInstructions;
                if (said == false)
                {
                    object[] parameters = new object[3] { "welcome", nextPhase, 4 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                    GoNext();
                break;
            // Mobile builds hear touch instructions instead of keyboard instructions.
            case Phase.MenuInstructions:                
                nextPhase = Phase.MainPhase;
                if (said == false)
                {
                    string andTab;
                    if (isMobile)
                        andTab = "menu_instructions_mob";
                    else
                        andTab = "menu_instructions";
                    object[] parameters = new object[3] { andTab, nextPhase, 2 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                    GoNext();
                break;
            case Phase.MainPhase:
                switch (mainPhase)
                {
                    case MainPhase.SingleRace:
                        // Reaching the first main menu item marks the intro as heard for the rest
                        // of the run.
                        if (alreadyReadInstructions == false)
                            alreadyReadInstructions = true;
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "single_race", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                        // Tab moves to the next item and Shift+Tab to the previous one; going back
                        // from SingleRace lands on Credits in a Full game, otherwise on BuyGame.
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                if (gameType == GameType.Full)
                                    GoNextMain(MainPhase.Credits);
                                else
                                    GoNextMain(MainPhase.BuyGame);
                            }
                            else
                                GoNextMain(MainPhase.Tournament);
                        }
                        // A single race clears both special modes on this object and on
                        // TrackCarType, and starts nation selection from 0.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            selCircuitPhase = 0;
                            tournamentMode = false;
                            championshipMode = false;
                            TrackCarType.instance.tournamentMode = false;
                            TrackCarType.instance.championshipMode = false;
                            GoPhase(Phase.SelCircuitPhase);
                        }
                        // Escape quits the application only from this item; other items ignore
                        // Escape.
                        if (Input.GetKeyDown(KeyCode.Escape))
                            Application.Quit();
                        break;
                    case MainPhase.Tournament:
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "tournament", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                                GoNextMain(MainPhase.SingleRace);
                            else
                                GoNextMain(MainPhase.Championship);
                        }
                        // Only a Full game opens the tournament menu; other game types hear a
                        // "locked" message.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            if (gameType == GameType.Full)
                            {
                                tournamentMode = true;
                                TrackCarType.instance.tournamentMode = true;
                                championshipMode = false;
                                TrackCarType.instance.championshipMode = false;
                                GoPhase(Phase.TournamentPhase);
                            }
                            else
                            {
                                GoPhase(Phase.TournamentDemo);
                            }
                        }
                        break;
                    case MainPhase.Championship:
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "championship", 1 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                                GoNextMain(MainPhase.Tournament);
                            else
                                GoNextMain(MainPhase.HowToPlay);
                        }
                        // Same rule as Tournament: only Full opens the championship menu, and the
                        // mode flags are set both here and on TrackCarType.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            if (gameType == GameType.Full)
                            {
                                championshipMode = true;
                                TrackCarType.instance.championshipMode = true;
                                tournamentMode = false;
                                TrackCarType.instance.tournamentMode = false;
                                GoPhase(Phase.ChampionshipPhase);
                            }
                            else
                            {
                                GoPhase(Phase.TournamentDemo);
                            }
                        }
                        break;
                    case MainPhase.HowToPlay:
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "how_to_play", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                                GoNextMain(MainPhase.Championship);
                            else
                                GoNextMain(MainPhase.Credits);
                        }
                        // Instructions plays one long clip and goes back to the main menu when it
                        // ends or on Escape.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            selCircuitPhase = 0;
                            GoPhase(Phase.Instructions);
                        }
                        break;
                    case MainPhase.Credits:
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "credits", 1 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                                GoNextMain(MainPhase.HowToPlay);
                            else
                            {
                                if (gameType == GameType.Full)
                                    GoNextMain(MainPhase.SingleRace);
                                else
                                    GoNextMain(MainPhase.BuyGame);
                            }
                        }
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            selCircuitPhase = 0;
                            GoPhase(Phase.Credits);
                        }
                        break;
                    // The BuyGame item is only in the cycle when the game is not Full; Space opens
                    // the shop page through the BuyGame phase.
                    case MainPhase.BuyGame:
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "buy_game", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                if (gameType == GameType.Full)
                                    GoNextMain(MainPhase.SingleRace);
                                else
                                    GoNextMain(MainPhase.Credits);
                            }
                            else
                                GoNextMain(MainPhase.SingleRace);
                        }
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            selCircuitPhase = 0;
                            GoPhase(Phase.BuyGame);
                        }
                        break;
                }
                break;
            // Without a saved tournament the sub-state is forced to New, so Tab in New has nothing
            // to switch to.
            case MenuManager.Phase.TournamentPhase:
                if (inTournament == false)
                    tournamentPhase = TournamentPhase.New;

                switch (tournamentPhase)
                {
                    // Escape in either sub-state goes back to the SingleRace item through
                    // GoPhaseFix, which starts that item's prompt at once.
                    case TournamentPhase.Resume: 
                        if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "resume_tournament", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            GoNextTournament(TournamentPhase.New);
                        }
                        // Resuming skips circuit choice: GoToLevel reads the saved nation and
                        // track back from PlayerPrefs because newTournament is false.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            newTournament = false;
                            said = false;
                            phase = Phase.SelVehiclePhase;
                        }
                        break;
                    case TournamentPhase.New: 
                        if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "new_tournament", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            // Tab only switches to Resume when a saved tournament exists.
                            if (inTournament)
                                GoNextTournament(TournamentPhase.Resume);
                        }
                        // A new tournament picks only a nation: tournamentMode makes
                        // SelCircuitPhase go straight to ConfirmCircuit.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            newTournament = true;
                            selCircuitPhase = 0;
                            GoPhase(Phase.SelCircuitPhase);
                        }

                        break;
                }
                break;
            // Same structure as the tournament menu; without a saved championship the sub-state is
            // forced to New.
            case MenuManager.Phase.ChampionshipPhase:
                if (inChampionship == false)
                    championshipPhase = ChampionshipPhase.New;

                switch (championshipPhase)
                {
                    case ChampionshipPhase.Resume:
                        if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "resume_championship", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            GoNextChampionship(ChampionshipPhase.New);
                        }
                        // Resuming skips both circuit and vehicle and goes straight to StartRace;
                        // GoToLevel restores the saved car, nation and track.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            newChampionship = false;
                            said = false;
                            phase = Phase.StartRace;
                        }
                        break;
                    case ChampionshipPhase.New:
                        if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (said == false)
                        {
                            object[] parameters = new object[2] { "new_championship", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            if (inChampionship)
                                GoNextChampionship(ChampionshipPhase.Resume);
                        }
                        // A new championship picks only a vehicle; GoToLevel then starts it at
                        // nation 1, track 1.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        {
                            newChampionship = true;
                            selCircuitPhase = 0;
                            GoPhase(Phase.SelVehiclePhase);
                        }
                        break;
                }
                break;
            case Phase.SelCircuitPhase:
                // Escape goes back to the menu this selection came from: a new tournament, or the
                // SingleRace item.
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    if (tournamentMode)
                    {
                        tournamentPhase = TournamentPhase.New;
                        GoPhaseFixTournament(Phase.TournamentPhase);
                    }
                    else
                    {
                        mainPhase = MainPhase.SingleRace;
                        GoPhaseFix(Phase.MainPhase);
                    }
                }
                if (said == false)
                {
                    // The prompt clip is "Circuits/" plus the nation number, with no variants;
                    // "Circuits/0" is the prompt before any choice.
                    object[] parameters = new object[2] { "Circuits/" + selCircuitPhase, 0 };
                    StartCoroutine("SayClip", parameters);
                }
                // Each game type cycles differently. Demo: 0 to 1, then stays on 1. BackerDemo: 0,
                // 1, 11, 1, 11. Full, not in a tournament: forward 1 to 8, then 11, then back to
                // 1; backward 11 goes to 8 and 0 or 1 go to 11. Full tournament: 1 to 8 wrapping,
                // never 11.
                if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                {
                    said = false;
                    if (gameType == GameType.Demo)
                    {
                        if (selCircuitPhase > 0)
                            selCircuitPhase = 1;
                        else
                            selCircuitPhase += 1;
                    }
                    if (gameType == GameType.BackerDemo)
                    {
                        if (selCircuitPhase == 0)
                            selCircuitPhase = 1;
                        else if (selCircuitPhase == 1)
                            selCircuitPhase = 11;
                        else if (selCircuitPhase == 11)
                            selCircuitPhase = 1;
                    }
                    if (gameType == GameType.Full)
                    {
                        if (TrackCarType.instance.tournamentMode == false)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                if (selCircuitPhase == 11)
                                    selCircuitPhase = 8;
                                else if (selCircuitPhase < 2)
                                    selCircuitPhase = 11;
                                else
                                    selCircuitPhase -= 1;
                            }
                            else
                            {
                                if (selCircuitPhase == 11)
                                    selCircuitPhase = 1;
                                else if (selCircuitPhase > 7)
                                    selCircuitPhase = 11;
                                else
                                    selCircuitPhase += 1;
                            }
                        }
                        else
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                if (selCircuitPhase < 2)
                                    selCircuitPhase = 8;
                                else
                                    selCircuitPhase -= 1;
                            }
                            else
                            {
                                if (selCircuitPhase > 7)
                                    selCircuitPhase = 1;
                                else
                                    selCircuitPhase += 1;
                            }
                        }
                    }    
                }
                // Nation 0 cannot be confirmed. A tournament confirms the nation directly; other
                // modes go on to choose a track within it.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                {
                    if (selCircuitPhase != 0)
                    {
                        if (tournamentMode)
                            GoPhase(Phase.ConfirmCircuit);
                        else
                            GoPhase(Phase.SelCircuit2Phase);
                    }
                }
                break;
            case Phase.SelCircuit2Phase:
                // The two numbers are joined as digits, not added: nation 3 and track 4 give "34",
                // so trackNum is 34; nation 11 and track 1 give 111.
                int trackNum = int.Parse(string.Empty + selCircuitPhase + selCircuit2Phase);
                // The last digit of the joined number: 0 means no track chosen yet, so the generic
                // "InternalCircuits/0" prompt is played.
                string sectionNum = (trackNum.ToString().Substring(trackNum.ToString().Length - 1, 1));
                // Escape clears every selection and returns to nation choice, with the
                // "Circuits/0" prompt started at once.
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    vehiclePhase = 0;
                    selCircuitPhase = 0;
                    selCircuit2Phase = 0;
                    GoPhaseFixCircuit(Phase.SelCircuitPhase);
                }
                if (said == false)
                {
                    if (sectionNum == "0")
                    {
                        object[] parameters = new object[2] { "InternalCircuits/" + 0, 0 };
                        StartCoroutine("SayClip", parameters);
                    }
                    else
                    {
                        object[] parameters = new object[2] { "InternalCircuits/" + trackNum, 0 };
                        StartCoroutine("SayClip", parameters);
                    }
                }
                // Track cycling: nation 11 only reaches track 1, and other nations cycle 1 to 5
                // (Full Shift+Tab goes 0 or 1 to 5); Demo only reaches track 1.
                if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                {
                    said = false;
                    if (gameType == GameType.Demo)
                    {
                        if (selCircuit2Phase > 0)
                            selCircuit2Phase = 1;
                        else
                            selCircuit2Phase += 1;
                    }
                    if (gameType == GameType.BackerDemo)
                    {
                        if (selCircuitPhase == 11)
                        {
                            if (selCircuit2Phase > 0)
                                selCircuit2Phase = 1;
                            else
                                selCircuit2Phase += 1;
                        }
                        else
                        {
                            if (selCircuit2Phase > 4)
                                selCircuit2Phase = 1;
                            else
                                selCircuit2Phase += 1;
                        }
                    }
                    if (gameType == GameType.Full)
                    {
                        if (Input.GetKey(KeyCode.LeftShift))
                        {
                            if (selCircuitPhase == 11)
                            {
                                if (selCircuit2Phase > 0)
                                    selCircuit2Phase = 1;
                                else
                                    selCircuit2Phase += 1;
                            }
                            else
                            {
                                if (selCircuit2Phase < 2)
                                    selCircuit2Phase = 5;
                                else
                                    selCircuit2Phase -= 1;
                            }
                        }
                        else
                        {
                            if (selCircuitPhase == 11)
                            {
                                if (selCircuit2Phase > 0)
                                    selCircuit2Phase = 1;
                                else
                                    selCircuit2Phase += 1;
                            }
                            else
                            {
                                 if (selCircuit2Phase > 4)
                                    selCircuit2Phase = 1;
                                else
                                    selCircuit2Phase += 1;
                            }
                        }
                    }
                    // Linear track index kept on TrackCarType, five per nation: nation 3, track 4
                    // gives (3-1)*5+4 = 14. It is written only when Tab or a tap changes the
                    // track.
                    TrackCarType.instance.trackNum = ((selCircuitPhase - 1) * 5) + selCircuit2Phase;
                    TrackCarType.instance.trackNat = selCircuitPhase;
                }
                // Track 0 cannot be confirmed.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                {
                    if (selCircuit2Phase != 0)
                        GoPhase(Phase.ConfirmCircuit);
                }
                break;
            // The coroutine reads the track data, speaks it and returns to ConfirmCircuit on its
            // own.
            case Phase.CircuitDescription:
                if (said == false)
                {
                    StartCoroutine(CircuitDescription());
                }
                break;
            // Two sub-states: the confirm prompt, where Tab offers a description, and the
            // description offer, where Tab goes back and Space plays the description.
            case Phase.ConfirmCircuit:
                if (circuitDesc == false)
                {
                    if (said == false)
                    {
                        // A tournament confirms a nation, not a single track, and Tab is ignored,
                        // so no description is offered.
                        if (tournamentMode)
                        {
                            object[] parameters = new object[2] { "confirm_nation", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                        else
                        {
                            object[] parameters = new object[2] { "confirm_circuit", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                    }
                    if (tournamentMode == false)
                    {
                        if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                        {
                            said = false;
                            circuitDesc = true;
                        }
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                    {
                        GoPhase(Phase.SelVehiclePhase);
                    }
                }
                else
                {
                    if (said == false)
                    {
                        object[] parameters = new object[2] { "description", 2 };
                        StartCoroutine("SayClip", parameters);
                    }
                    if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                    {
                        said = false;
                        circuitDesc = false;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                    {
                        GoPhase(Phase.CircuitDescription);
                    }
                }
                // Escape from either sub-state clears the choices and goes back to nation
                // selection with its prompt replayed.
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    vehiclePhase = 0;
                    selCircuitPhase = 0;
                    selCircuit2Phase = 0;
                    GoPhase(Phase.SelCircuitPhase);
                }
                break;
            // SayCarName plays "vehicle" plus the number, so "vehicle0" is the prompt before a
            // choice.
            case Phase.SelVehiclePhase:
                if (said == false)
                {
                    StartCoroutine("SayCarName");
                }
                // A championship came straight from its own menu without choosing a circuit, so
                // Escape returns there.
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    if (championshipMode)
                        GoPhase(Phase.ChampionshipPhase);
                    else
                        GoPhase(Phase.ConfirmCircuit);
                }
                // Each game type cycles differently. Demo: 0 to 1, then stays. BackerDemo: 2 is
                // bumped to 8 before the step, so the cycle is 1, 2, 9, 10, 11, 1. Full: 1 to 11
                // wrapping, and Shift+Tab from 0 or 1 goes to 11.
                if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                {
                    said = false;
                    if (gameType == GameType.Demo)
                    {
                        if (vehiclePhase > 0)
                            vehiclePhase = 1;
                        else
                            vehiclePhase += 1;
                    }
                    if (gameType == GameType.BackerDemo)
                    {
                        if (vehiclePhase == 2)
                            vehiclePhase = 8;

                        if (vehiclePhase > 10)
                            vehiclePhase = 1;
                        else
                            vehiclePhase += 1;
                    }
                    if (gameType == GameType.Full)
                    {
                        if (Input.GetKey(KeyCode.LeftShift))
                        {
                            if (vehiclePhase < 2)
                                vehiclePhase = 11;
                            else
                                vehiclePhase -= 1;
                        }
                        else
                        {
                            if (vehiclePhase > 10)
                                vehiclePhase = 1;
                            else
                                vehiclePhase += 1;
                        }
                    }
                }
                // Vehicle 0 cannot be confirmed; confirming first plays the engine sample.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                {
                    if (vehiclePhase != 0)
                        GoPhase(Phase.MotorSound);
                }
                // Written every frame, so carNum is -1 until a vehicle is chosen.
                TrackCarType.instance.carNum = vehiclePhase - 1;
                break;
            case Phase.VehicleDescription:
                if (said == false)
                {
                    StartCoroutine("VehicleDescription");
                }
                break;
            // VehicleMotorRumble sets engineDecreasePitch in its first step, so it is started only
            // once; this phase then waits for its finish flag.
            case Phase.MotorSound:
                if (engineDecreasePitch == false)
                    StartCoroutine("VehicleMotorRumble");
                if (waitForMotorSound == true)
                    GoPhase(Phase.ConfirmVehicle);
                break;
            // Clearing the engine flags lets Update reset pitch and volume to their idle values.
            case Phase.ConfirmVehicle:
                engineDecreasePitch = false;
                waitForMotorSound = false;
                if (vehicleDesc == false)
                {
                    if (said == false)
                    {
                        object[] parameters = new object[2] { "confirm_vehicle", 2 };
                        StartCoroutine("SayClip", parameters);
                    }
                    if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                    {
                        said = false;
                        vehicleDesc = true;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        GoPhase(Phase.StartRace);
                }
                else
                {
                    if (said == false)
                    {
                        object[] parameters = new object[2] { "description", 2 };
                        StartCoroutine("SayClip", parameters);
                    }
                    if (Input.GetKeyDown(KeyCode.Tab) || singleTouchPress)
                    {
                        said = false;
                        vehicleDesc = false;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                        GoPhase(Phase.VehicleDescription);
                }
                // Escape clears the vehicle and replays the selection prompt.
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    vehiclePhase = 0;
                    GoPhase(Phase.SelVehiclePhase);
                }
                break;
            // The start prompt depends on the mode: tournament, new or resumed championship, or a
            // single race.
            case Phase.StartRace:
                if (said == false)
                {
                    if (tournamentMode)
                    {
                        object[] parameters = new object[2] { "start_tournament", 5 };
                        StartCoroutine("SayClip", parameters);
                    }
                    else
                    {
                        if (championshipMode)
                        {
                            if (newChampionship)
                            {
                                object[] parameters = new object[2] { "start_championship", 3 };
                                StartCoroutine("SayClip", parameters);
                            }
                            else
                            {
                                object[] parameters = new object[2] { "resume_championship_start", 2 };
                                StartCoroutine("SayClip", parameters);
                            }
                        }
                        else
                        {
                            object[] parameters = new object[2] { "start_race", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                    }
                }
                // Space moves on to the left and right speaker check.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                {
                    GoPhase(Phase.ChannelCheck);
                }
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    // A resumed championship skipped the vehicle choice, so it goes back to its
                    // own menu.
                    if (championshipMode && newChampionship == false)
                        GoPhase(Phase.ChampionshipPhase);
                    else
                        GoPhase(Phase.ConfirmVehicle);
                }
                break;
            // The coroutine checks both speakers and then moves to ReadyToStart by itself.
            case Phase.ChannelCheck:
                if (said == false)
                {
                    StartCoroutine(ChannelCheck());
                }
                break;
            // The ready prompt uses the same mode choice as StartRace; Escape goes back there and
            // Space moves to loading.
            case Phase.ReadyToStart:
                if (said == false)
                {
                    if (tournamentMode)
                    {
                        object[] parameters = new object[2] { "start_tournament_ready", 2 };
                        StartCoroutine("SayClip", parameters);
                    }
                    else
                    {
                        if (championshipMode)
                        {
                            if (newChampionship)
                            {
                                object[] parameters = new object[2] { "start_championship_ready", 3 };
                                StartCoroutine("SayClip", parameters);
                            }
                            else
                            {
                                object[] parameters = new object[2] { "resume_championship_ready", 2 };
                                StartCoroutine("SayClip", parameters);
                            }
                        }
                        else
                        {
                            object[] parameters = new object[2] { "start_ready", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                    }
                }
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                    GoPhase(Phase.StartRace);
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || doubleTouchPress)
                    GoPhase(Phase.GoToLevel);
                break;
            // Runs every frame of this phase, so the same values are written again each frame
            // until the level loads.
            case Phase.GoToLevel:
                if (tournamentMode)
                {
                    // A new tournament covers the five tracks of the chosen nation: nation 3
                    // stores track 11 as the start and 15 as the goal.
                    if (newTournament)
                    {
                        PlayerPrefs.SetInt("tournamentTrack", ((selCircuitPhase -1) * 5) + 1);
                        PlayerPrefs.SetInt("tournamentNation", selCircuitPhase);
                        PlayerPrefs.SetInt("tournamentTrackGoal", ((selCircuitPhase - 1) * 5) + 5);
                        PlayerPrefs.SetInt("tournamentFinalScore", 0);
                        // TrackCarType is filled from PlayerPrefs in both branches, so the new and
                        // resumed paths read the same keys.
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("tournamentNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("tournamentTrack", 1);
                    }
                    else
                    {
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("tournamentNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("tournamentTrack", 1);
                    }
                }
                if (championshipMode)
                {
                    if (newChampionship)
                    {
                        // A new championship stores the chosen car and starts at nation 1, track
                        // 1, with a zero score; a resumed one restores the car saved under the
                        // same key.
                        PlayerPrefs.SetInt("championshipCar", TrackCarType.instance.carNum);
                        PlayerPrefs.SetInt("championshipTrack", 1);
                        PlayerPrefs.SetInt("championshipNation", 1);
                        PlayerPrefs.SetInt("championshipFinalScore", 0);
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("championshipNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("championshipTrack", 1);
                    }
                    else
                    {
                        TrackCarType.instance.carNum = PlayerPrefs.GetInt("championshipCar", 0);
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("championshipNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("championshipTrack", 1);
                    }
                }
                // SayClip loads the Loading scene once the "loading" clip and its pause have
                // finished.
                if (said == false)
                {
                    object[] parameters = new object[2] { "loading", 2 };
                    StartCoroutine("SayClip", parameters);
                }
                break;
            // The clip has no variants. StartCoroutine runs SayClip up to its first yield at once,
            // so Play has already been called when isPlaying is checked, and the menu returns when
            // the clip ends.
            case MenuManager.Phase.Instructions:
                if (said == false)
                {
                    object[] parameters = new object[2] { "instructions", 0 };
                    StartCoroutine("SayClip", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                if (GetComponent<AudioSource>().isPlaying == false)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                break;
            // Opens the shop page in the browser and returns to the main menu in the same frame.
            case MenuManager.Phase.BuyGame:
                Application.OpenURL("http://www.studio.example/audiogame/audiorallyracing.html?lang=ita");
                mainPhase = MainPhase.SingleRace;
                GoPhaseFix(Phase.MainPhase);
                break;
            // Demo builds land here from Tournament or Championship and return to the main menu
            // when the message ends or on Escape.
            case MenuManager.Phase.TournamentDemo:
                if (said == false)
                {
                    object[] parameters = new object[2] { "locked", 2 };
                    StartCoroutine("SayClip", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {                    
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                if (GetComponent<AudioSource>().isPlaying == false)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                break;
            // Plays the credits text and returns to the main menu when it ends or on Escape.
            case MenuManager.Phase.Credits:
                if (said == false)
                {
                    object[] parameters = new object[2] { "credits_text", 0 };
                    StartCoroutine("SayClip", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Escape) || this.tripleTouchPress)
                {                    
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                if (GetComponent<AudioSource>().isPlaying == false)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                break;
        }
        // Clearing here keeps a gesture from acting in more than one frame, even if the phase
        // changed during this frame.
        singleTouchPress = false;
        doubleTouchPress = false;
        tripleTouchPress = false;
    }
    
    /// <summary>
    /// Parameters are clip name, next phase and English variant count. Random.Range with ints
    /// excludes the upper bound, so a count of 3 picks suffix _0, _1 or _2, and a count of 0 uses
    /// the plain name. Other languages always use the plain name.
    /// </summary>
    private IEnumerator SayClipAndGoNext(object[] parameters)
    {
        string clipName = (string)parameters[0];
        Phase nextPhase = (Phase)parameters[1];
        // Set before the first yield so Update, which sees it in the same frame, does not start
        // this prompt again.
        said = true;
        AudioClip clip;
        if (language == Language.English)
        {
            if (parameters[2].ToString() != "0")
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + clipName + "_" + Random.Range(0, int.Parse(parameters[2].ToString()))) as AudioClip;
            else
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + clipName) as AudioClip;
        }
        else
            clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0]) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().Play();
        }
        // The clip must load, since its length sets the wait; after the clip and the 0.5 s pause
        // the phase advances by itself.
        yield return new WaitForSeconds(clip.length + pauseAmount);
        // Clearing said lets the next phase start its own prompt on the next frame.
        phase = nextPhase;
        said = false;
        yield return null;
    }    

    /// <summary>
    /// Parameters are clip name and English variant count, chosen as in SayClipAndGoNext. said is
    /// left true, so after the clip the phase waits for input instead of repeating the prompt.
    /// </summary>
    private IEnumerator SayClip(object[] parameters)
    {        
        said = true;
        AudioClip clip;
        if (language == Language.English)
        {
            if (parameters[1].ToString() != "0")
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0] + "_" + Random.Range(0, int.Parse(parameters[1].ToString()))) as AudioClip;
            else
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0]) as AudioClip;
        }
        else
            clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0]) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().Play();
        }
        yield return new WaitForSeconds(clip.length + pauseAmount);
        // The "loading" prompt is the only one that goes on to load the Loading scene by name.
        if (parameters[0].ToString() == "loading")
        {            
            Application.LoadLevel("Loading");
        }
        yield return null;
    }

    /// <summary>
    /// Car names have no variants in either language; said stays true until a helper resets it.
    /// </summary>
    private IEnumerator SayCarName()
    {
        said = true;
        AudioClip clip = Resources.Load("Sfx" + langFolder + "/Menu/" + "vehicle" + vehiclePhase) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().Play();
        }
        yield return new WaitForSeconds(clip.length + pauseAmount);
        yield return null;
    }

    /// <summary>
    /// Every transition helper stops all coroutines on this component, including a prompt still
    /// waiting, and clears said so the new state's prompt starts on the next frame.
    /// </summary>
    private void GoNext()
    {
        StopAllCoroutines();
        said = false;
        phase = nextPhase;
    }

    /// <summary>
    /// The parameter hides the phase field; only mainPhase changes and phase stays MainPhase.
    /// </summary>
    private void GoNextMain(MenuManager.MainPhase phase)
    {
        StopAllCoroutines();
        said = false;
        mainPhase = phase;
    }

    private void GoNextTournament(MenuManager.TournamentPhase phase)
    {
        StopAllCoroutines();
        said = false;
        tournamentPhase = phase;
    }

    private void GoNextChampionship(MenuManager.ChampionshipPhase phase)
    {
        StopAllCoroutines();
        said = false;
        championshipPhase = phase;
    }

    private void GoPhase(MenuManager.Phase _phase)
    {
        StopAllCoroutines();
        said = false;
        phase = _phase;
    }

    /// <summary>
    /// Used by Escape paths back to the main menu. StartCoroutine runs SayClip up to its first
    /// yield, so the SingleRace prompt is loaded and playing before StopAllCoroutines cancels its
    /// wait; said stays true so Update does not start the prompt again. Callers set mainPhase to
    /// SingleRace first to match.
    /// </summary>
    private void GoPhaseFix(MenuManager.Phase _phase)
    {
        object[] parameters = new object[2] { "single_race", 3 };
        StartCoroutine("SayClip", parameters);
        StopAllCoroutines();
        said = true;
        phase = _phase;
    }

    /// <summary>
    /// Same pattern for going back to the tournament menu: the "new_tournament" prompt plays at
    /// once, and the caller sets tournamentPhase to New.
    /// </summary>
    private void GoPhaseFixTournament(MenuManager.Phase _phase)
    {
        object[] parameters = new object[2] { "new_tournament", 3 };
        StartCoroutine("SayClip", parameters);
        StopAllCoroutines();
        said = true;
        phase = _phase;
    }

    /// <summary>
    /// Same pattern for going back to nation selection with the "Circuits/0" prompt; the caller
    /// clears the selections first.
    /// </summary>
    private void GoPhaseFixCircuit(MenuManager.Phase _phase)
    {
        object[] parameters = new object[2] { "Circuits/" + 0, 0 };
        StartCoroutine("SayClip", parameters);
        StopAllCoroutines();
        said = true;
        phase = _phase;
    }

    /// <summary>
    /// Calls TrackLoader.LoadFile, then speaks length, ground level and mud, each as a label clip,
    /// a short gap, a value clip and a longer gap. Finally it returns to ConfirmCircuit with the
    /// confirm prompt.
    /// </summary>
    private IEnumerator CircuitDescription()
    {
        said = true;
        TrackLoader.instance.LoadFile();
        float clipLenght;
        if (language == Language.English)
            clipLenght = SayType("CircuitType/" + "track_length_" + Random.Range(0, 2));
        else
            clipLenght = SayType("CircuitType/" + "track_length");
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        // Values outside Long, Medium and Short fall back to the medium clip.
        switch (TrackLoader.instance.trackLenght)
        {
            case "Long":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "long" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "long");
                break;
            case "Medium":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "medium" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "medium");
                break;
            case "Short":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "short" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "short");
                break;
            default:
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "medium" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "medium");
                break;
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);
        if (language == Language.English)
            clipLenght = SayType("CircuitType/" + "ground_level" + "_" + Random.Range(0, 3));
        else
            clipLenght = SayType("CircuitType/" + "ground_level");
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        // Terrain2, Terrain1 and Terrain0 map to the high, medium and plain clips; any other value
        // uses medium.
        switch (TrackLoader.instance.trackGroundLevel)
        {
            case "Terrain2":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "high" + "_" + Random.Range(0, 3));
                else
                    clipLenght = SayType("CircuitType/" + "high");
                break;
            case "Terrain1":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "medium" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "medium");
                break;
            case "Terrain0":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "plain" + "_" + Random.Range(0, 3));
                else
                    clipLenght = SayType("CircuitType/" + "plain");
                break;
            default:
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "medium" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "medium");
                break;
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);
        // Random.Range(0, 1) can only return 0, so the English label is always "mud_presence_0".
        if (language == Language.English)
            clipLenght = SayType("CircuitType/" + "mud_presence" + "_" + Random.Range(0, 1));
        else
            clipLenght = SayType("CircuitType/" + "mud_presence");
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        // Mud2, Mud1 and Mud0 map to lot_mud, wet and dry; any other value uses wet.
        switch (TrackLoader.instance.trackMudPresence)
        {
            case "Mud2":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "lot_mud" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "lot_mud");
                break;
            case "Mud1":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "wet" + "_" + Random.Range(0, 3));
                else
                    clipLenght = SayType("CircuitType/" + "wet");
                break;
            case "Mud0":
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "dry" + "_" + Random.Range(0, 2));
                else
                    clipLenght = SayType("CircuitType/" + "dry");
                break;
            default:
                if (language == Language.English)
                    clipLenght = SayType("CircuitType/" + "wet" + "_" + Random.Range(0, 3));
                else
                    clipLenght = SayType("CircuitType/" + "wet");
                break;
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);
        // Clearing said and circuitDesc makes ConfirmCircuit replay its confirm prompt rather than
        // the description offer.
        said = false;
        circuitDesc = false;
        phase = Phase.ConfirmCircuit;
        yield return null;
    }    

    /// <summary>
    /// Speaks top speed, acceleration and maneuverability, each as a label and a value. The
    /// CarLoader strings at index vehiclePhase-1 are used as clip names. That index is at least 0
    /// because ConfirmVehicle is only reached after a nonzero vehicle choice.
    /// </summary>
    private IEnumerator VehicleDescription()
    {
        said = true;
        float clipLenght;
        if (language == Language.English)
            clipLenght = SayType("VehicleType/top_speed" + "_" + Random.Range(0, 2));
        else
            clipLenght = SayType("VehicleType/top_speed");
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        if (language == Language.English)
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carTopSpeed[vehiclePhase - 1] + "_" + Random.Range(0, 3));
        else
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carTopSpeed[vehiclePhase - 1]);
        yield return new WaitForSeconds(clipLenght + pauseAmount);
        if (language == Language.English)
            clipLenght = SayType("VehicleType/acceleration" + "_" + Random.Range(0, 3));
        else
            clipLenght = SayType("VehicleType/acceleration");
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        if (language == Language.English)
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carAcceleration[vehiclePhase - 1] + "_" + Random.Range(0, 3));
        else
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carAcceleration[vehiclePhase - 1]);
        yield return new WaitForSeconds(clipLenght + pauseAmount);
        if (language == Language.English)
            clipLenght = SayType("VehicleType/maneuverability" + "_" + Random.Range(0, 3));
        else
            clipLenght = SayType("VehicleType/maneuverability");
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        if (language == Language.English)
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carManeuverability[vehiclePhase - 1] + "_" + Random.Range(0, 3));
        else
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carManeuverability[vehiclePhase - 1]);
        yield return new WaitForSeconds(clipLenght + pauseAmount);
        // Returns to ConfirmVehicle with the confirm prompt rather than the description offer.
        said = false;
        vehicleDesc = false;
        phase = MenuManager.Phase.ConfirmVehicle;
        yield return null;
    }

    /// <summary>
    /// Setting engineDecreasePitch starts Update's ramp and keeps the MotorSound phase from
    /// starting this again. With the fixed 2.5 s wait, pitch climbs from 1 past 3 in about 0.67 s,
    /// then falls back near 1 over the remaining 1.8 s while volume drops from 2 toward 0.
    /// </summary>
    private IEnumerator VehicleMotorRumble()
    {
        said = true;
        engineDecreasePitch = true;
        float clipLenght;
        // Engine samples are numbered from 0, matching carNum = vehiclePhase - 1.
        clipLenght = MotorSound("engine" + (vehiclePhase - 1));
        yield return new WaitForSeconds(clipLenght);
        // Clearing the clip silences the engine before the confirm prompt plays.
        gameObject.GetComponent<AudioSource>().clip = null;
        said = false;
        yield return new WaitForSeconds(sayPauseAmount);
        waitForMotorSound = true;
        yield return null;
    }
    
    /// <summary>
    /// Loads from the language Menu folder and returns the clip length for the caller to wait on;
    /// unlike SayClip it does not touch said and has no variant logic.
    /// </summary>
    private float SayType(string type)
    {
        AudioClip clip = Resources.Load("Sfx" + langFolder + "/Menu/" + type) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().Play();
        }
        return clip.length;
    }

    /// <summary>
    /// Loads from CarSfx with no language folder and returns a fixed 2.5 s, whatever the sample's
    /// real length.
    /// </summary>
    private float MotorSound(string type)
    {
        float clipLenght = 2.5f;
        AudioClip clip = Resources.Load("CarSfx/" + type) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().Play();
        }
        return clipLenght;        
    }
    
    /// <summary>
    /// Plays the left label and a beep panned fully left (-1), then the right label and a beep
    /// panned fully right (+1).
    /// </summary>
    private IEnumerator ChannelCheck()
    {
        //Sx
        said = true;
        yield return new WaitForSeconds(SayWordPan("Menu/left_channel", -1f));
        yield return new WaitForSeconds(SayWordPan("beep", -1f));
        //Dx
        yield return new WaitForSeconds(SayWordPan("Menu/right_channel", 1f));
        yield return new WaitForSeconds(SayWordPan("beep", 1f) + pauseAmount);
        // Pan is reset so later prompts play centred.
        GetComponent<AudioSource>().panStereo = 0f;
        GoPhase(Phase.ReadyToStart);
        yield return null;
    }
    
    /// <summary>
    /// The path is relative to the language folder root, so "Menu/left_channel" is in Menu and
    /// "beep" is at the root. The clip length is returned even when voices are disabled, so the
    /// timing stays the same.
    /// </summary>
    private float SayWordPan(string word, float pan)
    {
        AudioClip clip = Resources.Load("Sfx" + langFolder + "/" + word) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().panStereo = pan;
        if (GameManager.debugDisableVoices == false)
        {
            GetComponent<AudioSource>().Play();
        }
        return clip.length;
    }

    void Awake()
    {
        // Menu timing is frame-based through Time.deltaTime; the frame rate is capped at 60.
        Application.targetFrameRate = 60;
        if (MenuManager.debugDisableVoices)
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
        // Saved progress flags are stored as 1 or 0; any other value counts as no saved tournament
        // or championship.
        if (PlayerPrefs.GetInt("inTournament", 0) == 1)
            inTournament = true;
        else
            inTournament = false;
        if (PlayerPrefs.GetInt("inChampionship", 0) == 1)
            inChampionship = true;
        else
            inChampionship = false;        
        // Outside the macOS editor isMobile is first forced false, so the Inspector value only
        // holds there; an iPhone player then sets it true.
        if (Application.platform != RuntimePlatform.OSXEditor)
            isMobile = false;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            isMobile = true;
        instance = this;
    }
}
