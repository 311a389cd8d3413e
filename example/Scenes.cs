// Plays the engine's part: the scenes Menu, Loading, Game and Intro built in code as the engine
// would load them, with the fields its inspector would set, and the road-piece prefabs as blank
// placeholders: ground, side walls (the rocks), the CarCheck ray and the Joint.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>A straight piece's length; the car drives along each piece's local -z.</summary>
	const float pieceLength = 22f;
	/// <summary>The straight part of a curve before it turns, and the curve's inner radius.</summary>
	const float curveEntry = 2f;
	/// <summary>The inner radius of a curve: right curves turn close about the right edge, where the CarCheck ray starts.</summary>
	const float leftRadius = 3f, rightRadius = 1f;
	/// <summary>The wall faces stand this far either side of the lane centre; the walls are this thick.</summary>
	const float edge = 1.5f, thick = 1.05f;

	public static void Register()
	{
		Engine.RegisterScene("Menu", BuildMenu);
		Engine.RegisterScene("Loading", () => Make("LoadLevel").AddComponent<LoadLevel>());
		Engine.RegisterScene("Game", BuildGame);
		Engine.RegisterScene("Intro", BuildIntro);

		Engine.Asset("Prefabs/RoadStraight", () => Straight("RoadStraight", 0, null));
		Engine.Asset("Prefabs/RoadStraightHole", () => Straight("RoadStraightHole", 0, "StraightHoleCollider"));
		Engine.Asset("Prefabs/RoadStraightMud", () => Straight("RoadStraightMud", 0, "StraightMudCollider"));
		foreach (int degrees in new[] { 30, 60, 90 })
		{
			Engine.Asset("Prefabs/RoadTurnLeft" + degrees, () => Turn("RoadTurnLeft" + degrees, -degrees));
			Engine.Asset("Prefabs/RoadTurnRight" + degrees, () => Turn("RoadTurnRight" + degrees, degrees));
		}
		for (int height = 1; height <= 3; height++)
		{
			int h = height;
			Engine.Asset("Prefabs/UpHill" + h, () => Straight("UpHill" + h, h, null));
			Engine.Asset("Prefabs/DownHill" + h, () => Straight("DownHill" + h, -h, null));
			Engine.Asset("Prefabs/Jump" + h, () => Straight("Jump" + h, -h, null));
		}
		Engine.Asset("Prefabs/CheeringPeople", () => new GameObject("CheeringPeople"));
		foreach (string weather in new[] { "sunny", "cloudy", "rainy" })
			Engine.Asset("Skyboxes/" + weather, () => new Material { name = weather });
	}

	/// <summary>The race settings, made once for the whole run; they survive scene loads.</summary>
	public static void CreateSettings() => new GameObject("TrackCarType").AddComponent<TrackCarType>();

	static void BuildMenu()
	{
		GameObject menu = Make("MenuManager");
		Sound(menu, null, false, false);
		menu.AddComponent<MenuManager>();
		GameObject camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		Sound(camera, "Music/menu", true, true);
		Make("TrackLoader").AddComponent<TrackLoader>();
		Make("CarLoader").AddComponent<CarLoader>().txtFile = Resources.Load("cars") as TextAsset;
	}

	static void BuildIntro()
	{
		GameObject intro = Make("Intro");
		Sound(intro, "Sfx-en/game_title", false, true);
		intro.AddComponent<Intro>();
		Make("DebugMenu").AddComponent<DebugMenu>();
		Make("TrackLoader").AddComponent<TrackLoader>();
	}

	static void BuildGame()
	{
		GameObject car = Make("Car");
		car.transform.position = new Vector3(-2f, 0.1f, 2f);
		BoxCollider body = car.AddComponent<BoxCollider>();
		body.isTrigger = true;
		body.center = new Vector3(0, 0.2f, 0);
		body.size = new Vector3(0.8f, 0.2f, 1.2f);
		car.AddComponent<CarScript>();
		foreach (string wheel in new[] { "RuotaSx", "RuotaDx", "AnterioreSx", "AnterioreDx", "PosterioreSx", "PosterioreDx" })
			Make(wheel, car);
		Sound(Make("EngineStart", car), "CarSfx/engine_start", false, false);
		GameObject engine = Make("EngineLoop", car);
		Sound(engine, null, true, false);
		Sound(Make("SkidSound", car), "CarSfx/skid", true, true);
		GameObject asphalt = Make("AsphaltSound", car);
		Sound(asphalt, "CarSfx/asphalt", true, true);
		GameObject dirt = Make("DirtSound", car);
		Sound(dirt, "CarSfx/dirt", true, true);
		GameObject mud = Make("DirtSoundMud", car);
		Sound(mud, "CarSfx/dirt_mud", true, true);
		Sound(Make("WindSound", car), "CarSfx/wind", true, true);
		Sound(Make("GameOverMusic"), "Music/game_over", false, false);
		GameObject finish = Make("FinishJingle");
		Sound(finish, "Music/finish", false, false);
		finish.AddComponent<FinishGameJingle>();
		GameObject music = Make("BackgroundMusic");
		Sound(music, "Music/race", true, false);
		music.AddComponent<MusicManager>();

		GameObject compass = Make("CarCompass");
		compass.transform.position = car.transform.position;
		compass.AddComponent<CarCompass>();
		Make("SecondCompass");
		Make("WeatherCompass").AddComponent<WeatherCompass>();
		GameObject camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();

		GameObject pause = Make("PauseMenu");
		Sound(pause, null, false, false);
		GameManager game = Make("GameManager").AddComponent<GameManager>();
		game.carStatus = GameManager.CarStatus.Weather;
		game.engineSound = engine;
		game.dirtSound = dirt;
		game.dirtSoundMud = mud;
		game.asphaltSound = asphalt;
		game.pauseMenuPrefab = pause;
		Make("TrackManager").AddComponent<TrackManager>();
		Make("TrackLoader").AddComponent<TrackLoader>();
		GameObject audio = Make("AudioManager");
		Sound(audio, null, false, false);
		audio.AddComponent<AudioManager>().beep = Resources.Load("Sfx-en/beep") as AudioClip;
		Make("EmotionalManager").AddComponent<EmotionalManager>();
		Make("JingleManager").AddComponent<JingleManager>().jinglePrefab = Engine.Asset("Prefabs/Jingle", () =>
		{
			GameObject jingle = new GameObject("Jingle");
			Sound(jingle, null, true, false);
			return jingle;
		});
		Make("CarLoader").AddComponent<CarLoader>().txtFile = Resources.Load("cars") as TextAsset;
		Make("CarManager").AddComponent<CarManager>();
		Make("InputManager").AddComponent<InputManager>();
		Make("SkyboxManager").AddComponent<SkyboxManager>();
		Make("SoundManager").AddComponent<SoundManager>();

		GameObject canvas = Make("Canvas");
		GameGUI gui = canvas.AddComponent<GameGUI>();
		gui.trackPosition = Bar("TrackPosition", canvas, 720);
		gui.trackTime = Bar("TrackTime", canvas, 720);
		gui.carSpeed = Bar("CarSpeed", canvas, 200);
		gui.carDamage = Bar("CarDamage", canvas, 100);
		gui.carSpeedTxt = Label("CarSpeedTxt", canvas);
		gui.carDamageTxt = Label("CarDamageTxt", canvas);
		gui.gearTxt = Label("GearTxt", canvas);
		gui.timeTxt = Label("TimeTxt", canvas);
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
		}
		return go;
	}

	static AudioSource Sound(GameObject holder, string clip, bool loop, bool playOnAwake)
	{
		AudioSource source = holder.AddComponent<AudioSource>();
		source.clip = clip == null ? null : Resources.Load(clip) as AudioClip;
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		return source;
	}

	static GameObject Bar(string name, GameObject canvas, float width)
	{
		GameObject bar = Make(name, canvas);
		bar.AddComponent<RectTransform>().sizeDelta = new Vector2(width, 10);
		return bar;
	}

	static GameObject Label(string name, GameObject canvas)
	{
		GameObject label = Make(name, canvas);
		label.AddComponent<Text>();
		return label;
	}

	// ---- road pieces: the road runs from x 0 (right edge) to x 4 (left edge), the lane centre at 2 ----

	/// <summary>A box child, turned by yaw about y and pitch about x (degrees).</summary>
	static void Box(GameObject piece, string name, Vector3 centre, Vector3 size, float yaw, float pitch, bool trigger)
	{
		GameObject box = Make(name, piece);
		box.transform.localPosition = centre;
		box.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = size;
		collider.isTrigger = trigger;
	}

	/// <summary>Ground and both side walls over a stretch whose frame is turned by yaw and pitch.</summary>
	static void Road(GameObject piece, Vector3 middle, float length, float yaw, float pitch)
	{
		Quaternion turn = Quaternion.Euler(pitch, yaw, 0);
		Vector3 up = turn * Vector3.up, left = turn * Vector3.right;
		Box(piece, "Ground", middle + left * 2f - up * 0.5f, new Vector3(4.6f, 1, length), yaw, pitch, false);
		// The walls stand 0.25 high: the compass rays at the car's height 0.1 meet them, and the
		// CarCheck ray at 0.3 passes over them to find the car wherever it crosses.
		// Each wall is a row of short boxes, so a car that goes on through one meets the next.
		Vector3 forward = turn * Vector3.forward;
		int count = (int)Math.Ceiling(length / 2f);
		for (int k = 0; k < count; k++)
		{
			Vector3 at = middle + forward * ((k + 0.5f) * length / count - length / 2f) - up * 0.175f;
			Box(piece, "Rock", at + left * (2 - edge - thick / 2), new Vector3(thick, 0.85f, length / count), yaw, pitch, false);
			Box(piece, "Rock", at + left * (2 + edge + thick / 2), new Vector3(thick, 0.85f, length / count), yaw, pitch, false);
		}
	}

	static GameObject Piece(string name)
	{
		GameObject piece = new GameObject(name);
		// The first piece keeps its prefab rotation, as TrackManager gives every later piece 180 and more.
		piece.transform.rotation = Quaternion.Euler(0, 180, 0);
		GameObject check = Make("CarCheck", piece);
		check.transform.localPosition = new Vector3(0, 0.3f, 0);
		check.AddComponent<CarCheck>().enabled = false;
		return piece;
	}

	static void Joint(GameObject piece, Vector3 at) => Make("Joint", piece).transform.localPosition = at;

	/// <summary>A straight piece that rises (or falls) by height, with a hole or mud trigger on it.</summary>
	static GameObject Straight(string name, int height, string hazard)
	{
		GameObject piece = Piece(name);
		float pitch = (float)(Math.Atan2(height, pieceLength) * 180 / Math.PI);
		float slope = (float)Math.Sqrt(pieceLength * pieceLength + height * height);
		Road(piece, new Vector3(0, height / 2f, -pieceLength / 2f), slope + 0.2f, 0, pitch);
		if (hazard == "StraightHoleCollider")
			Box(piece, hazard, new Vector3(2, 0.2f, -pieceLength / 2f), new Vector3(1, 0.8f, 2), 0, 0, true);
		if (hazard == "StraightMudCollider")
			Box(piece, hazard, new Vector3(2, 0.2f, -pieceLength / 2f), new Vector3(3.9f, 0.8f, 6), 0, 0, true);
		Joint(piece, new Vector3(0, height, -pieceLength));
		return piece;
	}

	/// <summary>
	/// A curve: a straight entry, then an arc about a pivot beside the inner edge, in 15 degree steps,
	/// turned by degrees (left is negative). The Joint is the exit's right edge.
	/// </summary>
	static GameObject Turn(string name, int degrees)
	{
		GameObject piece = Piece(name);
		Road(piece, new Vector3(0, 0, -curveEntry / 2f), curveEntry + 0.2f, 0, 0);
		Vector3 pivot = new Vector3(degrees < 0 ? 4 + leftRadius : -rightRadius, 0, -curveEntry);
		Vector3 start = new Vector3(0, 0, -curveEntry) - pivot;
		const float step = 15f;
		for (float done = 0; done < Math.Abs(degrees); done += step)
		{
			float yaw = Math.Sign(degrees) * (done + step / 2);
			float length = ((degrees < 0 ? leftRadius : rightRadius) + 5f) * step * (float)Math.PI / 180f + 0.2f;
			Road(piece, pivot + Quaternion.Euler(0, yaw, 0) * start, length, yaw, 0);
		}
		Joint(piece, pivot + Quaternion.Euler(0, degrees, 0) * start);
		return piece;
	}
}
