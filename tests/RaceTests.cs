/*
 * Drives the Game scene as a player would and checks both the game's state and what it says. Each
 * test starts a fresh run through Play.Start or Play.Race, which resets the engine, points saved
 * progress at a new file and sends all printed output to one buffer. The test then presses keys,
 * moves the car or writes GameManager fields directly, and runs frames so the game reacts. Results
 * are read from GameManager.instance and from the sound lines through Play.Heard, Play.InOrder and
 * Play.Last. The runs share static instances, which is why tests run one at a time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Reads GameManager.instance on every use, so after a scene reload it returns the new manager,
	/// not one held from before.
	/// </summary>
	static GameManager Game => GameManager.instance;

	/// <summary>Holds Up until the race ends; the curves' AutoPilot turns the car after each crash or "ok".</summary>
	static void DriveToTheEnd()
	{
		// The 150 game-second limit (9000 frames) fails the test if Finish never comes.
		Engine.Press(KeyCode.UpArrow);
		Play.Until(() => Game.carStatus == GameManager.CarStatus.Finish, 150);
		Engine.Release(KeyCode.UpArrow);
	}

	[Fact]
	public void TrackPiecesArePlacedEndToEndTurnedAndRaisedAsTheFileSays()
	{
		Play.Start("Game");
		Play.Frames(1);
		// One frame lets the scene build its pieces before they are looked up; track 1 has 16
		// pieces.
		Assert.Equal(16, GameManager.roadNum);
		// Track 1: a left 60 at 2, a hill up at 4, a right 30 at 6, a hill down at 10, a jump at 12.
		int[] heading = { 180, 180, 180, 120, 120, 120, 120, 150, 150, 150, 150, 150, 150, 150, 150, 150 };
		// A turn or altitude piece changes the pieces after it, not itself. The left 60 at 2 takes
		// heading 180 to 120 from piece 3, and the right 30 at 6 gives 150 from piece 7. The hill
		// up at 4 lifts pieces 5 to 10 to 1, the hill down at 10 returns 11 to 0, and the jump at
		// 12 drops 13 onward to -1.
		int[] height = { 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 0, 0, -1, -1, -1 };
		for (int i = 0; i < 16; i++)
		{
			Transform piece = GameObject.Find("Track" + i).transform;
			// Forward vectors are compared rather than Euler angles, so equal headings written as
			// different angles still match.
			Vector3 facing = piece.rotation * Vector3.forward, expected = Quaternion.Euler(0, heading[i], 0) * Vector3.forward;
			Assert.True(Vector3.Distance(facing, expected) < 1e-3f, "heading of piece " + i);
			Assert.Equal(height[i], piece.position.y, 3);
			if (i > 0)
			{
				// The previous piece's Joint child must meet this piece's origin in x and z;
				// height is checked against the table instead.
				Vector3 joint = GameObject.Find("Track" + (i - 1)).transform.FindChild("Joint").position;
				Assert.True(Math.Abs(joint.x - piece.position.x) < 1e-3f && Math.Abs(joint.z - piece.position.z) < 1e-3f, "joint of piece " + i);
			}
			// roadActualDegree[i] holds the heading that follows piece i. For example,
			// roadActualDegree[2] must be 120, piece 3's heading. The range 1 to 14 keeps i + 1
			// inside the 16 entries.
			if (i > 0 && i < 15)
				Assert.Equal(heading[i + 1], Game.roadActualDegree[i]);
		}
		Assert.Equal(GameManager.RoadType.Jump, Game.trackType[12]);
		Assert.NotNull(GameObject.Find("Track15").transform.FindChild("CarCheck").GetComponent<CarCheckFinish>());
		Assert.NotNull(GameObject.Find("CheeringPeople(Clone)"));
		Assert.Equal("sunny", RenderSettings.skybox.name);
		Assert.Contains("Ambience/sunny", Play.Heard);

		// Windows line ends and a final newline, and a first piece that turns the ones after it.
		Engine.Asset("_TracksTxt/track99", () => new TextAsset("Short,Terrain1,Mud1,sunny,0,0,0\r\n1:LeftMedium\r\n2:UpHillLittle\r\n3:Straight\r\n"));
		// The settings callback runs before the scene loads, so trackNum 99 picks the asset just
		// registered.
		Play.Start("Game", settings => settings.trackNum = 99);
		Play.Frames(1);
		Assert.Equal(3, GameManager.roadNum);
		Assert.Equal(new[] { GameManager.RoadType.TurnLeft, GameManager.RoadType.UpHill, GameManager.RoadType.GoStraight }, Game.trackType);
		Transform last = GameObject.Find("Track2").transform;
		// The LeftMedium at piece 0 turns piece 2 to 120, and the UpHillLittle at 1 lifts piece 2
		// to height 1.
		Assert.True(Vector3.Distance(last.rotation * Vector3.forward, Quaternion.Euler(0, 120, 0) * Vector3.forward) < 1e-3f, "heading after the first piece's turn");
		Assert.Equal(1, last.position.y, 3);
	}

	[Fact]
	public void RaceStartSpeaksWeatherInstructionsAndTheSemaphoreWhileTheJinglesFade()
	{
		Play.Start("Game");
		Play.UntilHeard("press_space_to_start_music_");
		Play.InOrder("Menu/CircuitType/weather_is_", "Menu/CircuitType/sunny", "Sfx-en/instructions", "press_space_to_start_music_");
		// The jingle must be audible while the game waits for Space.
		AudioSource jingle = GameObject.Find("JingleNation").GetComponent<AudioSource>();
		Assert.True(jingle.volume > 0 && jingle.isPlaying);
		Play.Tap(KeyCode.Space);
		Play.UntilHeard("CarSfx/engine_start");
		Play.InOrder("Sfx-en/semaphore", "Sfx-en/go_", "CarSfx/engine_start");
		Play.Frames(2);
		Assert.Equal(GameManager.CarStatus.Drive, Game.carStatus);
		Assert.True(Game.isRaceStarted);
		// The jingle has stopped once the car can drive.
		Assert.False(jingle.isPlaying);
		Assert.Contains("CarSfx/engine0", Play.Heard);

		// A scene without one of the jingles still drives, finishes once and explodes.
		void RaceWithout(string name) => Play.Race(loaded: () => GameObject.Find(name).name = "Elsewhere");
		RaceWithout("JingleRegion");
		Engine.Press(KeyCode.UpArrow);
		Play.Frames(30);
		Engine.Release(KeyCode.UpArrow);
		Assert.True(Game.actualSpeed > 0);
		// Piece 15 is the finish piece. The count below proves the finish report is spoken once,
		// although the car stays on the line.
		Play.Car.position = Play.OnPiece(15, 2, 0);
		Play.UntilHeard("press_to_restart_");
		Assert.Equal(1, Play.Count("race_finished_"));
		RaceWithout("JingleNation");
		// At 90 damage, a wall hit at x 0.6 on piece 1 adds 10 and reaches 100, which ends the
		// game.
		Game.damageAmount = 90;
		Play.Car.position = Play.OnPiece(1, 0.6f, -11);
		Play.UntilHeard("Sfx-en/game_over_");
		Assert.Null(GameObject.Find("DirtSound"));
		Assert.DoesNotContain("Exception", Play.Heard);
	}

	[Fact]
	public void UpAcceleratesLeftSteersAndTheEdgesBeep()
	{
		Play.Race();
		Vector3 start = Play.Car.position;
		Engine.Press(KeyCode.UpArrow);
		// Up stays held from here. Piece 0 faces 180, which turns its -z driving direction into
		// world +z, so progress shows as rising z.
		Play.Until(() => Game.actualTrackPos == 1);
		Assert.True(Game.actualSpeed > 0 && Game.actualGear > 0);
		Assert.True(Play.Car.position.z > start.z + 15);
		// Engine pitch follows revs: for example, 25 RPM gives 1 + 25 / 50 = 1.5.
		Assert.Equal(1f + Game.actualRPM / 50, GameObject.Find("EngineLoop").GetComponent<AudioSource>().pitch, 3);
		Assert.Contains("CarSfx/gear_change", Play.Heard);

		Engine.Press(KeyCode.LeftArrow);
		Play.Frames(10);
		Engine.Release(KeyCode.LeftArrow);
		Assert.True(Game.wheelAngle < 0 && Game.actualWheelAngle < 0);

		// The car is nudged toward an edge. Clearing first means only beeps from the next 30
		// frames count, and pan -1 places the beep on the left.
		Play.Car.position += new Vector3(-0.6f, 0, 0);
		Play.Clear();
		Play.Frames(30);
		Assert.Contains("Sfx-en/beep  pan -1", Play.Heard);
	}

	[Fact]
	public void CoDriverCallsEachCurveWithACountdownAndEveryHazard()
	{
		Play.Race();
		DriveToTheEnd();
		// Follows track 1 in order. The left curve gets a countdown and a go panned left, then ok.
		// The right curve's go is panned right. The hole, downhill, jump and final straight come
		// after.
		Play.InOrder("medium_curve_left_in_", "r3_", "r2_", "r1_", @"Sfx-en/go_\d  pan -1", "Sfx-en/ok_",
			"small_uphill_", "short_curve_right_in_", "r3_", "r2_", "r1_", @"Sfx-en/go_\d  pan 1",
			"Sfx-en/hole_", "small_downhill_", "small_jump_", "go_straight_");
		Assert.Contains("Sfx-en/Emotional/", Play.Heard);
	}

	[Fact]
	public void HolesAndRocksDamageTenAJumpLandedSlowStopsTheCarAndAt90TheNextHitExplodes()
	{
		Play.Race();
		// Cross enables piece 8's check as if the car arrived from piece 7. Lane centre at z -11
		// puts the car on the hole.
		Play.Cross(8);
		Play.Car.position = Play.OnPiece(8, 2, -11);
		Play.UntilHeard("Sfx-en/percent_");
		Play.InOrder("CarSfx/hole_sfx", "Sfx-en/car_damage_", "Numbers/10 ", "Sfx-en/percent_");
		Assert.Equal(10, Game.damageAmount);

		Game.carStatus = GameManager.CarStatus.Drive;
		// x 0.6 is against the wall, which the lane centre at x 2 shows; the hit adds 10, from 10
		// to 20.
		Play.Car.position = Play.OnPiece(9, 0.6f, -11);
		Play.Frames(2);
		Assert.Contains("CarSfx/impact", Play.Heard);
		Assert.Equal(20, Game.damageAmount);

		Play.Cross(12);
		// At 0 RPM the landing fails every threshold, so jump damage is the last sound and the car
		// stops in Assest.
		Game.actualRPM = 0;
		Play.Cross(13);
		Assert.Contains("CarSfx/jump_damage", Play.Last);
		Assert.Equal(GameManager.CarStatus.Assest, Game.carStatus);
		Assert.Equal(0, Game.actualSpeed);

		// A crash where two pieces' walls join is one hit.
		Game.damageAmount = 80;
		Game.carStatus = GameManager.CarStatus.Drive;
		Play.Car.position = Play.OnPiece(10, 0.6f, 0);
		Play.Frames(5);
		Assert.Equal(90, Game.damageAmount);
		Assert.DoesNotContain("CarSfx/explosion", Play.Heard);

		Game.carStatus = GameManager.CarStatus.Drive;
		// The hole adds 10 to 90, reaching 100. The explosion, game-over music and spoken game
		// over follow in that order.
		Play.Car.position = Play.OnPiece(8, 2, -11);
		Play.UntilHeard("Sfx-en/game_over_");
		Play.InOrder("CarSfx/explosion", "Music/game_over", "Sfx-en/game_over_");
		Assert.Equal(GameManager.CarStatus.Finish, Game.carStatus);
		Assert.Null(GameObject.Find("DirtSound"));
	}

	[Fact]
	public void ACarThatLeavesTheRoadFallsAndComesBackOnTheNextPieceOrFinishesBeforeTheLast()
	{
		Play.Race();
		Engine.Press(KeyCode.UpArrow);
		Play.Until(() => Game.actualTrackPos == 1);
		// Beside piece 1, past its right wall: nothing under the car but the valley floor.
		Play.Car.position = Play.OnPiece(1, -3, -11);
		float lowest = 0;
		// The limit of 1 game-second is 60 frames. Within them the car must fall below -40 and
		// come back on piece 2 as the lowest point is tracked.
		Play.Until(() => { lowest = Math.Min(lowest, Play.Car.position.y); return Game.actualTrackPos == 2; }, 1);
		Assert.True(lowest < -40);
		// The car reappears at piece 2's lane centre, x 2, z 0.
		Assert.True(Vector3.Distance(Play.OnPiece(2, 2, 0), Play.Car.position) < 1, "on piece 2's lane centre");
		Assert.Equal(GameManager.CarStatus.Drive, Game.carStatus);
		Play.Until(() => Game.actualTrackPos == 3, 20);

		// The last piece holds CarCheckFinish: a fall on the way to it ends the race.
		Play.Cross(14);
		Play.Car.position = Play.OnPiece(14, -3, -11);
		Play.UntilHeard("race_finished_", 1);
		Assert.Equal(GameManager.CarStatus.Finish, Game.carStatus);
	}

	[Fact]
	public void TheFinishLineGivesTheSpokenReportThenSpaceRacesAgainAndEscapeGoesToTheMenu()
	{
		Play.Race();
		// 65.4 seconds is spoken as 1 minute 5 seconds, with the fraction dropped.
		Game.raceTime = 65.4f;
		Game.damageAmount = 30;
		Play.Car.position = Play.OnPiece(15, 2, 0);
		Play.UntilHeard("press_to_restart_");
		// 16 pieces: 16 x 7 - 65 - 30 = 17 points.
		Play.InOrder("Music/finish", "race_finished_", "your_time_is_", "Numbers/1 ", "minutes_", "Numbers/5 ", "seconds_",
			"you_damaged_", "Numbers/30 ", "percent_", "your_final_score_is_", "Numbers/17 ", "points_", "press_to_restart_");
		Play.Tap(KeyCode.Space);
		// Space on the report reloads Game, and the new run starts in the Weather status.
		Play.Until(() => Engine.loadedScene == "Game");
		Play.Frames(2);
		Assert.Equal(GameManager.CarStatus.Weather, Game.carStatus);

		Game.carStatus = GameManager.CarStatus.Drive;
		Play.Car.position = Play.OnPiece(15, 2, 0);
		Play.Frames(2);
		Play.Tap(KeyCode.Escape);
		Play.Frames(2);
		Assert.Equal("Menu", Engine.loadedScene);
	}

	[Fact]
	public void EscapePausesAndTabCyclesResumeReturnToMenuAndRestart()
	{
		Play.Race();
		// Pausing stops time, and raceTime must not move while the menu is open.
		Play.Tap(KeyCode.Escape);
		Assert.Contains("Sfx-en/pause_", Play.Last);
		Assert.Equal(0, Time.timeScale);
		float raceTime = Game.raceTime;
		// The pause menu has three items; the fourth Tab wraps back to resume.
		foreach (string item in new[] { "resume_game_", "return_menu_", "restart_", "resume_game_" })
		{
			Play.Tap(KeyCode.Tab);
			Assert.Contains("Sfx-en/" + item, Play.Last);
		}
		Assert.Equal(raceTime, Game.raceTime);
		Play.Tap(KeyCode.Space);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Game.isGamePaused);

		Play.Tap(KeyCode.Escape);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Tab);
		// Three Tabs reach restart, and Return selects it. The new run must restore timeScale to
		// 1.
		Play.Tap(KeyCode.Return);
		Play.Until(() => Engine.loadedScene == "Game");
		Assert.Equal(1, Time.timeScale);

		Play.UntilHeard("press_space_to_start_music_");
		Play.Tap(KeyCode.Space);
		Play.Until(() => Game.carStatus == GameManager.CarStatus.Drive);
		Play.Tap(KeyCode.Escape);
		Play.Tap(KeyCode.Tab);
		Play.Tap(KeyCode.Tab);
		// Two Tabs reach return_menu, and Space selects it within the tap's frames.
		Play.Tap(KeyCode.Space);
		Assert.Equal("Menu", Engine.loadedScene);
	}

	[Fact]
	public void ShiftKEndsTheRaceWithTheTimeAndDamageItSets()
	{
		Play.Race();
		Play.Tap(KeyCode.K, shift: true);
		Play.UntilHeard("press_to_restart_");
		// 16 pieces: 16 x 2.25 = 36 seconds and 50 damage.
		Play.InOrder("your_time_is_", "Numbers/0 ", "minutes_", "Numbers/30 ", "Numbers/6 ", "seconds_", "you_damaged_", "Numbers/50 ", "percent_");
		Assert.Equal(50, Game.damageAmount);
	}

	[Fact]
	public void TheHudFollowsSpeedDamageGearTimeAndPosition()
	{
		Play.Race();
		Engine.Press(KeyCode.UpArrow);
		Play.Until(() => Game.actualTrackPos == 1);
		// 125.37 seconds shows as 02:05, minutes then seconds.
		Game.raceTime = 125.37f;
		Game.damageAmount = 30;
		Play.Frames(1);
		string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
		// The speed text shows rounded RPM, and the gear text counts from 1.
		Assert.Equal("" + Mathf.RoundToInt(Game.actualRPM), Text("CarSpeedTxt"));
		Assert.Equal("30", Text("CarDamageTxt"));
		Assert.Equal("" + (Game.actualGear + 1), Text("GearTxt"));
		Assert.StartsWith("02:05:", Text("TimeTxt"));
		// The damage bar's width equals the damage value.
		Assert.Equal(30, GameObject.Find("CarDamage").GetComponent<RectTransform>().sizeDelta.x);
		// 720 / 16 pieces = 45 a piece.
		Assert.Equal(-720 + 45, GameObject.Find("TrackPosition").GetComponent<RectTransform>().offsetMax.x);
	}

	[Fact]
	public void SayNumberWaitSpeaksNumbersInRecordedPieces()
	{
		Play.Start("Game");
		Play.Frames(1);
		var cases = new (int number, string pieces)[]
		{
			(0, "0"), (7, "7"), (21, "21"), (47, "40 7"), (305, "300 5"), (347, "300 40 7"), (2047, "2 thousand 40 7"), (12345, "12 thousand 300 40 5"),
		};
		foreach (var c in cases)
		{
			// Clearing first means only this number's lines are read, and 12 seconds of frames
			// give the coroutine time to finish.
			Play.Clear();
			Coroutine said = AudioManager.instance.StartCoroutine("SayNumberWait", c.number);
			Play.Frames(60 * 12);
			var spoken = new System.Collections.Generic.List<string>();
			// The word after Numbers/ is taken, so "thousand" must also come from Numbers/. Under
			// 21 is one recording; larger numbers split by place: 2047 gives 2, thousand, 40, 7,
			// with the zero hundreds left out.
			foreach (System.Text.RegularExpressions.Match m in new System.Text.RegularExpressions.Regex(@"Numbers/([a-z0-9]+)").Matches(Play.Heard))
				spoken.Add(m.Groups[1].Value);
			Assert.Equal(c.pieces, string.Join(" ", spoken));
		}
	}

	[Fact]
	public void FinalScoreIsSevenAPieceLessTimeAndDamageAndCanGoNegative()
	{
		Play.Start("Game");
		Play.Frames(1);
		Game.raceTime = 100.4f;
		Game.damageAmount = 30;
		Play.Frames(1);
		// 112 - 100 - 30 = -18. The fraction of 100.4 is dropped, and the score stays negative.
		Assert.Equal(16 * 7 - 100 - 30, Game.finalScore);
		Assert.Equal(1, Game.raceMin);
		Assert.Equal(40, Game.raceSec);
	}

	[Fact]
	public void GearsShiftUpHalvingRevsAndDownOnlyWithoutThrottle()
	{
		Play.Race();
		Engine.Press(KeyCode.UpArrow);
		Play.Until(() => Game.actualGear == 1);
		// The shift happens just over 50 RPM and halves the revs into the 25 to 27 band.
		Assert.True(Game.actualRPM > 25 && Game.actualRPM < 27, "RPM just over 50, halved");
		Play.Until(() => Game.actualGear == 2);
		Play.Frames(60);
		Assert.Equal(2, Game.actualGear);
		Engine.Release(KeyCode.UpArrow);
		// With the throttle off, the car shifts down to gear 0 with revs under 50.
		Play.Until(() => Game.actualGear == 0, 20);
		Assert.True(Game.actualRPM < 50);
	}

	[Fact]
	public void JumpLandingsNeedRevsPlusTwentyAGearAccordingToTheJumpsHeight()
	{
		// In gear 2 a landing is clean from 100 RPM on a high jump, 70 on a medium one and 40 on a
		// little one. One below each of these damages the car.
		var cases = new (GameManager.RoadAltitude height, float rpm, bool damaged)[]
		{
			(GameManager.RoadAltitude.High, 99, true), (GameManager.RoadAltitude.High, 100, false),
			(GameManager.RoadAltitude.Medium, 69, true), (GameManager.RoadAltitude.Medium, 70, false),
			(GameManager.RoadAltitude.Little, 39, true), (GameManager.RoadAltitude.Little, 40, false),
		};
		foreach (var c in cases)
		{
			Play.Start("Game");
			Play.Frames(1);
			// Crossing the jump piece puts the car in the air, so the height and revs set next
			// decide the landing at piece 13.
			Play.Cross(12);
			Assert.True(CarScript.instance.inMidAir);
			Game.trackAltitude[12] = c.height;
			Game.actualRPM = c.rpm;
			Game.actualGear = 2;
			Game.carStatus = GameManager.CarStatus.AutoPilot;
			Play.Cross(13);
			Assert.Equal(c.damaged, Play.Heard.Contains("CarSfx/jump_damage"));
			Assert.Equal(!c.damaged, new System.Text.RegularExpressions.Regex(@"CarSfx/jump\d").IsMatch(Play.Heard));
			Assert.Equal(c.damaged, Game.carStatus == GameManager.CarStatus.Assest);
			Assert.False(CarScript.instance.inMidAir);
		}
	}

	[Fact]
	public void CoDriverRemarksFollowTheirOrderOfPriority()
	{
		Play.Start("Game");
		Play.Frames(1);
		// The car stays put: with the speed set below it would leave the road.
		CarScript.instance.enabled = false;
		Game.damageAmount = 70;
		Game.actualTrackPos = 14;
		EmotionalManager.instance.jumpFailed = true;
		EmotionalManager.instance.nextIsAJump = true;
		Game.actualSpeed = 0.2f;
		Game.curvesWithoutIncidents = 2;
		// Applies the change, clears the buffer, asks for one remark and waits 160 frames for it
		// to be spoken.
		string Remark(Action change = null)
		{
			change?.Invoke();
			Play.Clear();
			EmotionalManager.instance.Emotional();
			Play.Frames(160);
			return Play.Last;
		}
		Assert.Contains("Emotional/damage", Remark());
		// With nothing changed, the damage remark is not given again, and half comes next.
		Assert.Contains("Emotional/half", Remark());
		Assert.Contains("Emotional/finish", Remark(() => Game.actualTrackPos = 13));
		Assert.Contains("Emotional/jumpfail", Remark(() => Game.actualTrackPos = 2));
		Assert.Contains("Emotional/jump", Remark());
		Assert.Contains("Emotional/slow", Remark());
		// Slow comes first at speed 0.2, fast at speed 0, and good once RPM is 80.
		Assert.Contains("Emotional/fast", Remark(() => Game.actualSpeed = 0));
		Assert.Contains("Emotional/good", Remark(() => Game.actualRPM = 80));
		Assert.Contains("Emotional/normal", Remark(() => Game.curvesWithoutIncidents = 0));
	}

	[Fact]
	public void RainAndWindComeFromTheTrackFileAndRainSlowsTheSteering()
	{
		// Track 2's header: rainy, wind 2 from 315 degrees, rain 2.
		Play.Race(settings => settings.trackNum = 2);
		Assert.Contains("Menu/CircuitType/rainy", Play.Heard);
		Assert.Equal(2, TrackCarType.instance.rainStrength);
		Assert.Equal(2, TrackCarType.instance.windStrength);
		// 315 degrees gives sin -0.7071 for x and cos 0.7071 for z.
		Assert.True(Vector3.Distance(new Vector3(-0.7071f, 0, 0.7071f), TrackCarType.instance.windDirection) < 1e-3f);
		Assert.Equal("rainy", RenderSettings.skybox.name);

		Game.actualSpeed = 0.01f;
		Game.followCarRot = true;
		Engine.Press(KeyCode.RightArrow);
		Play.Frames(2);
		Engine.Release(KeyCode.RightArrow);
		// 2 a second over 0.5 x (rain 2 + 2): half the dry rate.
		Assert.Equal(2 * 2 * Engine.frameTime / 2, Game.wheelAngle, 3);

		Game.followCarRot = false;
		Vector3 before = Play.Car.position;
		Play.Frames(1);
		// With followCarRot off, the wind moves the car within a single frame.
		Assert.True(Play.Car.position.x < before.x, "the wind from 315 degrees pushes toward -x");
	}
}
