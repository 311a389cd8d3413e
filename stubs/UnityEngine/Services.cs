// Stand-in for the game engine (not the engine itself): time, input, the immediate-mode GUI,
// logging, the application and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Frame time (1/60 s) times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { None, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, J, K, L }

	/// <summary>Keys are fed by the host part or a test; there is no joystick or touch screen.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool anyKey => held.Count > 0;
		public static float GetAxis(string axisName) => 0f;
		public static int touchCount => 0;
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		/// <summary>True when a click lands in the rect on this frame.</summary>
		public static bool Button(Rect position, string text)
		{
			foreach (Vector2 click in Engine.clicks)
				if (position.Contains(click))
					return true;
			return false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum RuntimePlatform { OSXEditor, WindowsPlayer, LinuxPlayer, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; }

		/// <summary>At the end of the frame every object not kept goes and the named scene is built.</summary>
		public static void LoadLevel(string name) => Engine.pendingScene = name;

		public static void Quit() => Engine.quitRequested = true;

		/// <summary>Prints the address; opens nothing.</summary>
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
	}

	/// <summary>Saved in a file, one "key=value" a line, so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "racing-game", "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		/// <summary>Where the values are kept; tests point it at a temporary file.</summary>
		public static string path
		{
			get => file;
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0)
							values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			var lines = new List<string>();
			foreach (var pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}
}
