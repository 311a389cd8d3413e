// Stand-in for the game engine (not the engine itself): assets, sound and cameras. Sound is a
// printed line: the time, the clip's Resources path and the pan.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; internal set; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
		internal string path;
	}

	public class Material : Object
	{
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class Camera : Behaviour
	{
		/// <summary>The first active camera of the loaded scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (!go.destroyed && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c)
						return c;
				return null;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;
		AudioClip current;

		/// <summary>Another clip stops the one playing.</summary>
		public AudioClip clip
		{
			get => current;
			set
			{
				if (value != current)
					playing = false;
				current = value;
			}
		}
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float panStereo { get; set; }

		/// <summary>Until the clip's length has passed, or for as long as loop is on.</summary>
		public bool isPlaying => playing && clip != null && gameObject.activeInHierarchy && (loop || Engine.clock < startedAt + clip.length);

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			startedAt = Engine.clock;
			Console.WriteLine($"{Engine.clock,8:0.00}  {clip.path}  pan {panStereo:0.##}");
		}

		public void Stop() => playing = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject holder = new GameObject("One shot audio");
			holder.transform.position = position;
			AudioSource source = holder.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(holder, clip.length);
		}
	}

	/// <summary>
	/// Loads from src/Resources without regard to letter case: a .txt file as a TextAsset, a .wav file
	/// as an AudioClip named after the file, or an asset the host part registered.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, string> files;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static string root = FindRoot();

		static string FindRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
						return Path.Combine(d.FullName, "src", "Resources");
			return "Resources";
		}

		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path.Replace('\\', '/').ToLowerInvariant();
			if (!registered.TryGetValue(key, out Object asset) && !loaded.TryGetValue(key, out asset))
			{
				asset = Read(key);
				if (asset != null)
					loaded[key] = asset;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Read(string key)
		{
			if (files == null)
			{
				files = new Dictionary<string, string>();
				if (Directory.Exists(root))
					foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
						files[Path.ChangeExtension(relative, null).ToLowerInvariant()] = file;
					}
			}
			if (!files.TryGetValue(key, out string found))
				return null;
			string name = Path.GetFileNameWithoutExtension(found);
			switch (Path.GetExtension(found).ToLowerInvariant())
			{
				case ".txt":
					return new TextAsset { name = name, text = File.ReadAllText(found) };
				case ".wav":
					string relative = Path.ChangeExtension(Path.GetRelativePath(root, found), null).Replace('\\', '/');
					return new AudioClip { name = name, path = relative, length = WavLength(File.ReadAllBytes(found)) };
				default:
					return null;
			}
		}

		/// <summary>The data size over the byte rate, both read from the RIFF chunks.</summary>
		static float WavLength(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length;)
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(wav, at + 16);
				if (id == "data" && byteRate > 0)
					return (float)size / byteRate;
				at += 8 + size + (size & 1);
			}
			return 0f;
		}
	}
}
