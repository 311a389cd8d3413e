// Plays the engine's part: the scenes Menu, Loading, Game and Intro built in code as the engine
// would load them, with the fields its inspector would set, and the road-piece prefabs as blank
// placeholders: ground, side walls (the rocks), the CarCheck ray and the Joint, over a valley floor.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>A straight piece's length; the car drives along each piece's local -z.</summary>
	const float pieceLength = 22f;
	/// <summary>
	/// How far past its start a 90 degree curve turns (a curve of fewer degrees turns as much sooner):
	/// about where a car at middling speed, steered from the "go" call, hears "ok". From there the
	/// exit runs on for exitLength to the Joint.
	/// </summary>
	const float cornerAt90 = 5.5f, exitLength = 7f;
	/// <summary>The wall faces stand this far either side of the lane centre; the walls are this thick.</summary>
	const float edge = 1.5f, thick = 0.3f;
	/// <summary>
	/// A piece's walls begin this far before its start and end this far before the next piece's begin,
	/// so a car that crashes at the joint meets one wall, and a car running on inside a wall after a
	/// crash meets the next one before it crosses the next CarCheck ray and drives again. About a
	/// curve's corner too, no two walls come nearer each other than the gap, longer than a car.
	/// </summary>
	const float early = 0.3f, gap = 1.5f;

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

		// The valley floor far below the roads (they run between heights -6 and 6): a car that leaves
		// the road drops onto it, and below -40 CarScript puts it back on the next piece.
		GameObject valley = Make("Valley");
		valley.transform.position = new Vector3(0, -50.5f, 0);
		valley.AddComponent<BoxCollider>().size = new Vector3(10000, 1, 10000);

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

	/// <summary>
	/// A box along a stretch of road whose right edge starts at start and runs along -z turned by yaw
	/// and pitch: from..to along the road, centred across to the left of the right edge, up above it.
	/// </summary>
	static void Strip(GameObject piece, string name, Vector3 start, float yaw, float pitch, float from, float to, float across, float width, float up, float height)
	{
		Vector3 centre = start + Quaternion.Euler(pitch, yaw, 0) * new Vector3(across, up, -(from + to) / 2f);
		Box(piece, name, centre, new Vector3(width, height, to - from), yaw, pitch, false);
	}

	/// <summary>
	/// The ground (from..to) and the side walls, the right one running rightFrom..rightTo and the left
	/// one leftFrom..leftTo. The walls stand 0.25 high: the compass rays at the car's height 0.1 meet
	/// them, and the CarCheck ray at 0.3 passes over them to find the car wherever it crosses. Each
	/// wall is one box, so a crash into it is one hit. The ground begins 0.45 left of the right edge:
	/// a car nearer the edge would hold the CarCheck ray's start, where the ray cannot see it, so it
	/// falls instead.
	/// </summary>
	static void Road(GameObject piece, Vector3 start, float yaw, float pitch, float from, float to, float rightFrom, float rightTo, float leftFrom, float leftTo)
	{
		Strip(piece, "Ground", start, yaw, pitch, from, to, 2.375f, 3.85f, -0.5f, 1);
		Strip(piece, "Rock", start, yaw, pitch, rightFrom, rightTo, 2 - edge - thick / 2, thick, -0.175f, 0.85f);
		Strip(piece, "Rock", start, yaw, pitch, leftFrom, leftTo, 2 + edge + thick / 2, thick, -0.175f, 0.85f);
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
		Road(piece, Vector3.zero, 0, pitch, -0.1f, slope + 0.1f, -early, slope - early - gap, -early, slope - early - gap);
		if (hazard == "StraightHoleCollider")
			Box(piece, hazard, new Vector3(2, 0.2f, -pieceLength / 2f), new Vector3(1, 0.8f, 2), 0, 0, true);
		if (hazard == "StraightMudCollider")
			Box(piece, hazard, new Vector3(2, 0.2f, -pieceLength / 2f), new Vector3(3.9f, 0.8f, 6), 0, 0, true);
		Joint(piece, new Vector3(0, height, -pieceLength));
		return piece;
	}

	/// <summary>
	/// A curve turned by degrees (left is negative) at one corner on the lane centre, as AutoPilot
	/// turns the car at once: a straight entry, then the exit. The exit's outer wall runs back across
	/// the end of the entry, so a car that goes straight on crashes into it; the entry's outer wall and
	/// both inner walls stop a gap short of it and of the inner corner. The Joint is the exit's right
	/// edge.
	/// </summary>
	static GameObject Turn(string name, int degrees)
	{
		GameObject piece = Piece(name);
		float corner = cornerAt90 * Math.Abs(degrees) / 90f;
		float half = (float)Math.Tan(Math.Abs(degrees) * Math.PI / 360);
		// How far past the corner each wall of the entry runs, and the ground on both legs.
		float inner = -edge * half - gap, outer = (edge + thick) * half - thick - gap, ground = (2.3f + 0.1f) * half + 0.1f;
		float right = degrees < 0 ? outer : inner, left = degrees < 0 ? inner : outer;
		Road(piece, Vector3.zero, 0, 0, -0.1f, corner + ground, -early, corner + right, -early, corner + left);
		// Where the exit's walls start, from the corner.
		inner = edge * half + gap;
		outer = -(edge + thick) * half;
		right = degrees < 0 ? outer : inner;
		left = degrees < 0 ? inner : outer;
		Quaternion turn = Quaternion.Euler(0, degrees, 0);
		Vector3 exit = new Vector3(2, 0, -corner) - turn * new Vector3(2, 0, 0);
		Road(piece, exit, degrees, 0, -ground, exitLength + 0.1f, right, exitLength - early - gap, left, exitLength - early - gap);
		Joint(piece, exit + turn * new Vector3(0, 0, -exitLength));
		return piece;
	}
}
