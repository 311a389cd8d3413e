// Drives the game as a player does, frame by frame: the scenes example/ builds, keys and clicks fed
// to the stand-in, and the sounds heard read back from the printed lines.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static StringWriter heard;

	/// <summary>A new run from this scene, with empty saved progress and the intro not yet heard.</summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		MenuManager.alreadyReadInstructions = false;
		Scenes.Register();
		Scenes.CreateSettings();
		heard = new StringWriter();
		Console.SetOut(heard);
		Console.SetError(heard);
		Engine.LoadScene(scene);
	}

	public static string Heard => heard.ToString();

	/// <summary>Forgets what was heard so far.</summary>
	public static void Clear() => heard.GetStringBuilder().Clear();

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>One key down for one frame, then released.</summary>
	public static void Tap(KeyCode key, bool shift = false)
	{
		if (shift) Engine.Press(KeyCode.LeftShift);
		Engine.Press(key);
		Engine.Frame();
		Engine.Release(key);
		if (shift) Engine.Release(KeyCode.LeftShift);
		Engine.Frame();
	}

	/// <summary>Runs frames until the condition holds; fails after the limit.</summary>
	public static void Until(Func<bool> done, int seconds = 60)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (done()) return;
			Engine.Frame();
		}
		Assert.Fail("gave up waiting; heard:\n" + Heard);
	}

	/// <summary>Frames until a clip whose path holds this text is heard after what was heard so far.</summary>
	public static void UntilHeard(string clip, int seconds = 60)
	{
		int from = Heard.Length;
		Until(() => Heard.IndexOf(clip, from, StringComparison.Ordinal) >= 0, seconds);
	}
}
