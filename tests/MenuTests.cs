/*
 * Drives the Menu scene by tapping keys and checks what the menu speaks and which phase it
 * reaches, using the clip names and printed lines that Play records. Each test starts a scene,
 * taps keys and then checks the recorded entries (their order, the newest one, or a count) or the
 * state of MenuManager, TrackCarType and the track and car managers. MainMenu gives most tests the
 * same start, with the intro marked as read and the record cleared, so each test sees only what
 * its own taps cause.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Read again on each use, so after a scene reload it gives whatever instance the static field
	/// then holds.
	/// </summary>
	static MenuManager Menu => MenuManager.instance;

	/// <summary>The Menu scene as after a race: the intro is skipped and the main menu speaks.</summary>
	static void MainMenu()
	{
		Play.Start("Menu");
		MenuManager.alreadyReadInstructions = true;
		Play.Frames(3);
		// Clearing after the first frames drops the main menu's greeting, so later checks on Last
		// and InOrder see only what the test's own taps cause.
		Play.Clear();
	}

	[Fact]
	public void VoiceIntroSpeaksFourClipsSpaceSkipsAndAfterARaceItIsSkipped()
	{
		Play.Start("Menu");
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Return);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Space);
		Play.InOrder("Menu/voiceover_", "Menu/headphones_", "Menu/welcome_", "Menu/menu_instructions_", "Menu/single_race_");
		// Each of the four taps cut one intro clip short, so the whole intro and the first menu
		// item passed in under half a second of game time.
		Assert.True(Time.time < 0.5f);

		// The flag is static, so the reload keeps what the first visit left, and the menu goes
		// straight to single race with no headphones clip.
		Application.LoadLevel("Menu");
		Play.Clear();
		Play.Frames(3);
		Assert.Contains("Menu/single_race_", Play.Heard);
		Assert.DoesNotContain("headphones", Play.Heard);
	}

	[Fact]
	public void MainMenuCyclesSixItemsBothWaysAndEscapeQuits()
	{
		MainMenu();
		// Six Tabs go round the six items once and end on single race again; shift+Tab then walks
		// the same ring the other way.
		foreach (string item in new[] { "tournament_", "championship_", "how_to_play_", "credits_", "buy_game_", "single_race_" })
		{
			Play.Tap(KeyCode.Tab);
			Assert.Contains("Menu/" + item, Play.Last);
		}
		foreach (string item in new[] { "buy_game_", "credits_", "how_to_play_", "championship_", "tournament_", "single_race_" })
		{
			Play.Tap(KeyCode.Tab, shift: true);
			Assert.Contains("Menu/" + item, Play.Last);
		}
		Assert.False(Engine.quitRequested);
		// The only shown code that sets this flag is Application.Quit, so Escape in the main menu
		// must reach it.
		Play.Tap(KeyCode.Escape);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void SingleRaceSetUpDescribesTrackAndCarFromTheirFilesAndStartsThatRace()
	{
		MainMenu();
		Play.Tap(KeyCode.Space);
		Assert.Contains("Menu/Circuits/0", Play.Last);
		Play.Tap(KeyCode.Tab);
		Assert.Contains("Menu/Circuits/1", Play.Last);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Tab);
		Assert.Contains("Menu/InternalCircuits/11", Play.Last);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		// The confirm prompt is heard twice, with the track description read between the two.
		Play.UntilHeard("Menu/confirm_circuit_");
		// Track 1's header: Short, Terrain1, Mud1.
		Play.InOrder("Menu/confirm_circuit_", "Menu/description_", "CircuitType/track_length_", "CircuitType/short_",
			"CircuitType/ground_level_", "CircuitType/medium_", "CircuitType/mud_presence_", "CircuitType/wet_", "Menu/confirm_circuit_");

		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Tab);
		Assert.Contains("Menu/vehicle2", Play.Last);
		Play.Tap(KeyCode.Space);
		Play.UntilHeard("Menu/confirm_vehicle_");
		// The engine sample for the chosen vehicle plays exactly once before its confirm prompt.
		Assert.Equal(1, Play.Count("CarSfx/engine1"));
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		Play.UntilHeard("Menu/confirm_vehicle_");
		// The car file's second row: 3,4,2.
		Play.InOrder("VehicleType/top_speed_", "VehicleType/3_", "VehicleType/acceleration_", "VehicleType/4_",
			"VehicleType/maneuverability_", "VehicleType/2_", "Menu/confirm_vehicle_");

		Play.Tap(KeyCode.Space);
		Assert.Contains("Menu/start_race_", Play.Last);
		Play.Tap(KeyCode.Space);
		Play.UntilHeard("Menu/start_ready_");
		// Entries carry their stereo pan: the channel check plays a clip and a beep fully left
		// (-1), then fully right (1), before the ready prompt.
		Play.InOrder("Menu/left_channel  pan -1", "Sfx-en/beep  pan -1", "Menu/right_channel  pan 1", "Sfx-en/beep  pan 1", "Menu/start_ready_");
		Play.Tap(KeyCode.Space);
		Assert.Contains("Menu/loading_", Play.Last);
		// Starting passes through the Loading scene before Game. The managers there still hold
		// track 1 and car 1, with the acceleration of 4 that was spoken for that car.
		Play.Until(() => Engine.loadedScene == "Loading");
		Play.Until(() => Engine.loadedScene == "Game");
		Play.Frames(2);
		Assert.Equal(1, TrackManager.instance.trackNum);
		Assert.Equal(1, CarManager.instance.carNumber);
		Assert.Equal(4, CarManager.instance.acceleration);
	}

	[Fact]
	public void TournamentAndChampionshipAreLockedInThisBuild()
	{
		MainMenu();
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		Assert.Contains("Menu/locked_", Play.Last);
		// After the locked clip the menu returns to single race, not to the locked item, which is
		// why two Tabs reach championship next.
		Play.UntilHeard("Menu/single_race_");
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Tab);
		// Return chooses an item just as Space does.
		Play.Tap(KeyCode.Return);
		Assert.Contains("Menu/locked_", Play.Last);
		Play.UntilHeard("Menu/single_race_");
		Assert.Equal(MenuManager.Phase.MainPhase, Menu.phase);
		Assert.False(TrackCarType.instance.tournamentMode || TrackCarType.instance.championshipMode);
	}

	[Fact]
	public void HowToPlayAndCreditsPlayTheirClipThenTheMainMenuComesBack()
	{
		MainMenu();
		for (int i = 0; i < 3; i++) Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		// The two trailing spaces match the instructions clip by its exact name, since an entry
		// puts two spaces after the clip name; a longer name starting the same way does not match.
		Assert.Contains("Sfx-en/Menu/instructions  ", Play.Last);
		Play.UntilHeard("Menu/single_race_");
		// After how to play the menu is back on single race, so four Tabs from there reach
		// credits.
		for (int i = 0; i < 4; i++) Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		Assert.Contains("Menu/credits_text", Play.Last);
		Play.UntilHeard("Menu/single_race_");
		Assert.Equal(MenuManager.Phase.MainPhase, Menu.phase);
	}

	[Fact]
	public void BuyGameOpensThePageAndReturnsToTheMainMenu()
	{
		MainMenu();
		for (int i = 0; i < 5; i++) Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		// The address is checked through the line Application.OpenURL prints; nothing is opened.
		Play.InOrder("Menu/buy_game_", "open url: http://www.studio.example/audiogame/", "Menu/single_race_");
		Assert.Equal(MenuManager.Phase.MainPhase, Menu.phase);
	}

	[Fact]
	public void EscapeStepsBackThroughTheSetUp()
	{
		MainMenu();
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Escape);
		Assert.Equal(MenuManager.Phase.MainPhase, Menu.phase);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		// Escape after picking a nation goes back to the first step of circuit choice, not to the
		// main menu.
		Play.Tap(KeyCode.Escape);
		Assert.Equal(MenuManager.Phase.SelCircuitPhase, Menu.phase);
		Assert.Equal(0, Menu.selCircuitPhase);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		Assert.Equal(MenuManager.Phase.ConfirmCircuit, Menu.phase);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Escape);
		// The first Escape after this Space leaves the phase at ConfirmCircuit; only the second
		// one returns to circuit choice.
		Assert.Equal(MenuManager.Phase.ConfirmCircuit, Menu.phase);
		Play.Tap(KeyCode.Escape);
		Assert.Equal(MenuManager.Phase.SelCircuitPhase, Menu.phase);
	}

	[Fact]
	public void TheBackersBuildOffersNations1And11AndVehicles1_2_9_10_11()
	{
		MainMenu();
		Play.Tap(KeyCode.Space);
		// The trailing space makes "/1 " match nation 1 but not 11, and the third Tab shows the
		// list wrapping back to 1.
		foreach (string nation in new[] { "/1 ", "/11 ", "/1 " })
		{
			Play.Tap(KeyCode.Tab);
			Assert.Contains("Menu/Circuits" + nation, Play.Last);
		}
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Space);
		Play.Tap(KeyCode.Space);
		// Tabbing offers only these five vehicles and wraps from 11 back to 1; the trailing space
		// keeps vehicle1 from matching 10 or 11.
		foreach (int vehicle in new[] { 1, 2, 9, 10, 11, 1 })
		{
			Play.Tap(KeyCode.Tab);
			Assert.Contains("Menu/vehicle" + vehicle + " ", Play.Last);
		}
	}
}
