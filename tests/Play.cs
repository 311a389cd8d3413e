// Drives the game as a player does, frame by frame: the scenes example/ builds, keys and clicks fed
// to the stand-in, and the sounds heard read back from the printed lines.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static StringWriter heard;

	/// <summary>A new run from this scene with empty saved progress; settings may be set before it loads.</summary>
	public static void Start(string scene, Action<TrackCarType> settings = null)
	{
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		MenuManager.alreadyReadInstructions = false;
		UnityEngine.Random.InitState(1);
		Scenes.Register();
		Scenes.CreateSettings();
		settings?.Invoke(TrackCarType.instance);
		heard = new StringWriter();
		Console.SetOut(heard);
		Console.SetError(heard);
		Engine.LoadScene(scene);
	}

	public static string Heard => heard.ToString();

	static string HeardSince(int from) => heard.GetStringBuilder().ToString(from, heard.GetStringBuilder().Length - from);

	public static void Clear() => heard.GetStringBuilder().Clear();

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>A key down for one frame (with Left Shift held if asked), then released.</summary>
	public static void Tap(KeyCode key, bool shift = false)
	{
		if (shift) Engine.Press(KeyCode.LeftShift);
		Engine.Press(key);
		Engine.Frame();
		Engine.Release(key);
		if (shift) Engine.Release(KeyCode.LeftShift);
		Engine.Frame();
	}

	/// <summary>Runs frames until the condition holds; fails after the limit of game seconds.</summary>
	public static void Until(Func<bool> done, int seconds = 60)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (done()) return;
			Engine.Frame();
		}
		Assert.Fail("gave up waiting; heard:\n" + Heard);
	}

	/// <summary>Frames until a sound line matching the pattern is heard after what was heard so far.</summary>
	public static void UntilHeard(string pattern, int seconds = 60)
	{
		int from = heard.GetStringBuilder().Length;
		var regex = new Regex(pattern);
		Until(() => regex.IsMatch(HeardSince(from)), seconds);
	}

	/// <summary>The patterns match lines heard in this order.</summary>
	public static void InOrder(params string[] patterns)
	{
		string text = Heard;
		int at = 0;
		foreach (string p in patterns)
		{
			Match m = new Regex(p).Match(text, at);
			Assert.True(m.Success, "not heard in order: " + p + "\n" + text);
			at = m.Index + m.Length;
		}
	}

	public static int Count(string pattern) => new Regex(pattern).Matches(Heard).Count;

	/// <summary>The last sound heard.</summary>
	public static string Last
	{
		get
		{
			string[] lines = Heard.TrimEnd().Split('\n');
			return lines[lines.Length - 1];
		}
	}

	/// <summary>The Game scene on track 1 through the spoken start, up to Drive; loaded runs before the first frame.</summary>
	public static void Race(Action<TrackCarType> settings = null, Action loaded = null)
	{
		Start("Game", settings);
		loaded?.Invoke();
		UntilHeard("press_space_to_start_music_");
		Tap(KeyCode.Space);
		Until(() => GameManager.instance.carStatus == GameManager.CarStatus.Drive);
	}

	/// <summary>A point on a track piece, in the piece's own frame (the car drives along its -z).</summary>
	public static Vector3 OnPiece(int piece, float x, float z)
	{
		Transform t = GameObject.Find("Track" + piece).transform;
		return t.position + t.rotation * new Vector3(x, 0.1f, z);
	}

	public static Transform Car => CarScript.instance.transform;

	/// <summary>Makes the car cross this piece's CarCheck line, as if it came from the piece before.</summary>
	public static void Cross(int piece)
	{
		GameManager.instance.actualTrackPos = piece - 1;
		GameObject.Find("Track" + piece).transform.FindChild("CarCheck").GetComponent<CarCheck>().enabled = true;
		Car.position = OnPiece(piece, 2, 0);
		Frames(2);
	}
}
