/*
 * Checks the tournament, championship and Intro flows. Finish starts a race whose settings
 * callback also writes the saved progress into the run's fresh prefs file before the scene loads.
 * It then puts the car on the last piece and returns 7 x roadNum, the score of a race with no time
 * and no damage. The tests compare the saved totals with that score and check the spoken menus and
 * rankings that follow.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SeasonTests
{
	/// <summary>
	/// A race on this track, in the mode the settings give (as past the purchase check), that crosses
	/// the finish line at once: no time and no damage, so the race scores 7 a piece.
	/// </summary>
	static int Finish(int track, Action<TrackCarType> settings)
	{
		Play.Start("Game", s => { s.trackNum = track; settings(s); });
		Play.Frames(1);
		// Index roadNum - 1 is the last piece, the one that holds the finish check.
		Play.Car.position = Play.OnPiece(GameManager.roadNum - 1, 2, 0);
		Play.Frames(2);
		Assert.Equal(GameManager.CarStatus.Finish, GameManager.instance.carStatus);
		return 7 * GameManager.roadNum;
	}

	static void Saved(string key, int value) => PlayerPrefs.SetInt(key, value);

	[Fact]
	public void ATournamentRaceAddsToTheTotalAndItsMenuGoesOnToTheNextTrack()
	{
		// Track 3 of a 5-track goal is not the last track, so the next-track menu follows.
		int score = Finish(3, s =>
		{
			s.tournamentMode = true;
			Saved("tournamentTrack", 3);
			Saved("tournamentTrackGoal", 5);
			Saved("tournamentFinalScore", 100);
		});
		Assert.Equal(1, PlayerPrefs.GetInt("inTournament"));
		Assert.Equal(100 + score, PlayerPrefs.GetInt("tournamentFinalScore"));
		Play.Until(() => GameManager.instance.tournamentMenuActive, 90);
		Play.InOrder("race_finished_", "you_damaged_", "percent_", "track_points_\\d", "Numbers/", "points_", "track_points_total_",
			"Numbers/", "points_", "tournament_win_", "Menu/tournament_what_");
		// A tournament race speaks track points and the running total instead of the single-race
		// final score.
		Assert.DoesNotContain("your_final_score_is_", Play.Heard);
		Play.Tap(KeyCode.Tab);
		Assert.Contains("Menu/next_track_", Play.Last);
		Play.Tap(KeyCode.Space);
		// Space advances both the setting and the saved track; TrackManager picks up the new track
		// a frame later.
		Assert.Equal(4, TrackCarType.instance.trackNum);
		Assert.Equal(4, PlayerPrefs.GetInt("tournamentTrack"));
		Play.Frames(1);
		Assert.Equal(4, TrackManager.instance.trackNum);
	}

	[Fact]
	public void TheLastTournamentTrackRanksTheTotalAboveStrictThresholdsAndEscapeClearsTheProgress()
	{
		// The thresholds are strict: 801 ranks 1 but 800 ranks 2.
		foreach (var (total, rank) in new[] { (801, 1), (800, 2), (600, 3), (400, 4), (200, 5) })
		{
			Finish(1, s =>
			{
				s.tournamentMode = true;
				Saved("tournamentTrack", 1);
				Saved("tournamentTrackGoal", 1);
				// This race's 7 x 16 = 112 is subtracted first, so the total after the race equals
				// the case value.
				Saved("tournamentFinalScore", total - 7 * 16);
			});
			Assert.Equal(16, GameManager.roadNum);
			Play.UntilHeard("Sfx-en/press_to_menu_", 90);
			Play.InOrder("rank_tournament_", "Menu/Circuits/1 ", "you_made_", "rank_pos_", "Sfx-en/pos" + rank + "_", "Sfx-en/win" + rank + "_", "press_to_menu_");
		}
		Play.Tap(KeyCode.Escape);
		// A default of -1 proves the key was written as 0, not merely left absent.
		Assert.Equal(0, PlayerPrefs.GetInt("tournamentFinalScore", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("inTournament", -1));
		Assert.Equal("Menu", Engine.loadedScene);
	}

	[Fact]
	public void TheChampionshipEndsAfterTrack50WithTheWorldChampion()
	{
		int score = Finish(50, s =>
		{
			s.championshipMode = true;
			Saved("championshipTrack", 50);
			Saved("championshipFinalScore", 2000);
		});
		Assert.Equal(2000 + score, PlayerPrefs.GetInt("championshipFinalScore"));
		Play.UntilHeard("Sfx-en/press_to_menu_", 90);
		// 2000 plus the race score is spoken starting with 2 thousand.
		Play.InOrder("your_final_score_is_", "track_points_\\d", "track_points_total_", "Numbers/2 ", "thousand_",
			"rank_championship_", "you_made_", "world_champion_", "press_to_menu_");
		Play.Tap(KeyCode.Escape);
		Assert.Equal(0, PlayerPrefs.GetInt("championshipTrack", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("inChampionship", -1));
		Assert.Equal("Menu", Engine.loadedScene);
	}

	[Fact]
	public void IntroPlaysTheTitleAndTheDebugMenuPicksCarAndTrackForTheRace()
	{
		Play.Start("Intro");
		// Without input, Intro moves on to Game on track 1 within 5 seconds.
		Play.Until(() => Engine.loadedScene == "Game", 5);
		Play.Frames(2);
		Assert.Contains("Sfx-en/game_title", Play.Heard);
		Assert.Equal(1, TrackManager.instance.trackNum);

		Play.Start("Intro");
		Engine.Click(170, 40);
		Play.Frames(1);
		Assert.Contains("Sfx/Menu/vehicle3", Play.Last);
		Engine.Click(210, 190);
		Play.Frames(1);
		Assert.Equal(2, TrackCarType.instance.carNum);
		Assert.Equal(13, TrackCarType.instance.trackNum);
		// The loader's length, ground, mud and property values must match, in order, the first
		// four comma fields of track 13's header line.
		string header = File.ReadAllText(Path.Combine(Resources.root, "_TracksTxt", "track13.txt")).Split('\n')[0];
		Assert.StartsWith(TrackLoader.instance.trackLenght + "," + TrackLoader.instance.trackGroundLevel + "," + TrackLoader.instance.trackMudPresence + "," + TrackCarType.instance.trackPropriety + ",", header);
		Engine.Click(10, 500);
		Play.Until(() => Engine.loadedScene == "Game", 1);
		Play.Frames(2);
		Assert.Equal(13, TrackManager.instance.trackNum);
		Assert.Equal(2, CarManager.instance.carNumber);
	}
}
