// The example: does the engine's part for the scripts in src/ on the stand-in engine in stubs/.
// It builds each level in code with the objects that the scripts look up, and feeds the player's
// input from commands read one a line. Art and sounds are blank placeholders with names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Reads commands from standard input until it ends and runs each one through Run, so a session
	/// is a script of command lines.
	/// </summary>
	public static void Main()
	{
		Start();
		for (string line; (line = Console.ReadLine()) != null;)
			Run(line);
		// Preferences reach the file only here, after the last command, so a session whose input
		// never ends writes none of its changes.
		PlayerPrefs.Save();
	}

	/// <summary>Opens the menu; intro and salle1 to salle5 follow it.</summary>
	public static void Start()
	{
		// Index 0 is the menu and index n (1 to 6) builds Room(n), so Application.loadedLevel
		// equals the room number: index 1 is intro and index 6 is salle5.
		var levels = new List<(string, Action)> { ("Menu", Menu) };
		for (int level = 1; level <= 6; level++)
		{
			// A C# for-loop variable is one variable shared by every pass, so a lambda capturing
			// level itself would see 7 after the loop and every level would build Room(7).
			int room = level;
			levels.Add((level == 1 ? "intro" : "salle" + (level - 1), () => Room(room)));
		}
		// Engine.Start clears the last game and loads index 0, the menu.
		Engine.Start(levels.ToArray());
	}

	/// <summary>Runs one command; each runs one frame unless it says otherwise.</summary>
	public static void Run(string line)
	{
		// Runs of spaces count as one, so a blank or all-space line gives no words and hits case
		// null, which runs no frame.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var name = words.ElementAtOrDefault(1);
		switch (words.FirstOrDefault())
		{
			case null:
				return;
			case "mouse":
				// Coordinates are parsed with the invariant culture (see Number), so "0.5" reads
				// the same on any system locale.
				Input.mousePosition = new Vector3(Number(name), Number(words[2]), 0);
				break;
			// A click spans two frames: the first sees the button down and ends by clearing the
			// input, then mouseUp is set for the frame run at the end of Run.
			case "click":
				Input.mouseDown = true;
				Engine.Frame();
				Input.mouseUp = true;
				break;
			case "key":
				// Keys and buttons added here hold only for the one frame run at the end of this
				// method, since each frame clears them when it ends.
				Input.keys.Add(name);
				break;
			case "move":
				Input.buttons.UnionWith(new[] { "Horizontal", "Vertical" });
				break;
			case "look":
			case "go":
				// Moving the player onto an object with a collider makes the stub's physics report
				// a touch in this same frame; going to an object the player already touches sends
				// nothing new.
				var target = GameObject.Find(name ?? "");
				// "go" moves the object tagged Player, which carries its children (camera and
				// filtre) with it; "look" turns the main camera instead.
				var mover = words[0] == "go" ? GameObject.FindWithTag("Player")?.transform : Camera.main?.transform;
				if (target == null || mover == null)
				{
					Console.WriteLine(target == null ? "no object named " + name : "nothing here to " + words[0]);
					return;
				}
				if (words[0] == "go")
					mover.position = target.transform.position;
				else
					mover.forward = (target.transform.position - mover.position).normalized;
				break;
			case "wait":
				// "wait s" runs round(s × 10) − 1 frames here plus the one at the end, so wait 1
				// runs 10 frames of 0.1 s and wait 0.5 runs 5; any wait under 0.15 s still runs
				// one frame.
				for (int frame = 1; frame < Math.Round(Number(name) * 10); frame++)
					Engine.Frame();
				break;
			case "show":
				// Show prints after this frame and returns, so "show" runs exactly one frame
				// rather than two.
				Engine.Frame();
				Show();
				return;
			// An unknown command runs no frame.
			default:
				Console.WriteLine("unknown command: " + line);
				return;
		}
		Engine.Frame();
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// Prints the level name, then one line per live object with its tag and position and, when
	/// present, its colour, GUI texture state, text and culling mask.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevelName);
		foreach (var obj in Engine.Live)
		{
			var renderer = obj.GetComponent<Renderer>();
			var gui = obj.GetComponent<GUITexture>();
			var text = obj.GetComponent<GUIText>();
			var camera = obj.GetComponent<Camera>();
			Console.WriteLine(obj.name + " [" + obj.tag + "] " + obj.transform.position
				+ (renderer == null ? "" : " colour " + renderer.material.color)
				+ (gui == null ? "" : " gui " + (gui.enabled ? "on " : "off ") + gui.texture + " " + gui.color)
				+ (text == null ? "" : " text \"" + text.text + "\"")
				+ (camera == null ? "" : " mask " + camera.cullingMask));
		}
	}

	/// <summary>
	/// The position is set before the parent; the stub's parent setter does not move the object, so
	/// the given position stays as is.
	/// </summary>
	static GameObject Make(string name, string tag, Vector3 position, GameObject parent = null)
	{
		var obj = new GameObject(name) { tag = tag };
		obj.transform.position = position;
		obj.transform.parent = parent?.transform;
		return obj;
	}

	static AudioClip Sound(string name) => new AudioClip(name);

	/// <summary>
	/// Finds a script class by its name in the assembly that holds Achievements; for example
	/// "Check" + "Salle1" gives "CheckSalle1".
	/// </summary>
	static Type Script(string name) => typeof(Achievements).Assembly.GetType(name);

	static void Menu()
	{
		int placed = 0;
		// Each menu object is placed 2 units further along x at z = −10: the camera at x 0,
		// Achievements at x 2, and so on.
		GameObject At(string name, string tag = "Untagged") => Make(name, tag, new Vector3(2 * placed++, 0, -10));
		At("MenuCamera", "MainCamera").AddComponent<Camera>();
		At("Achievements", "Achiev").AddComponent<Achievements>();
		// The start button covers pixels x 260 to 380 and y 200 to 240, so "mouse 300 220" is over
		// it; the reset button covers y 120 to 160, so "mouse 300 140" is over that one.
		var start = Button(At("StartButton"), 260, 200).AddComponent<ButtonMenu>();
		start.textureSelected = new Texture2D("start_on");
		start.textureUnselected = new Texture2D("start_off");
		start.roll_over = Sound("roll_over");
		var reset = Button(At("ResetButton"), 260, 120).AddComponent<ButtonReset>();
		reset.textureSelected = new Texture2D("reset_on");
		reset.textureUnselected = new Texture2D("reset_off");
		reset.roll_over = Sound("roll_over");
		var help = At("HelpPopup", "Popup");
		help.AddComponent<GUITexture>().texture = new Texture2D("help");
		help.AddComponent<PopupControl>();
		// Each of the eight achievements gets a badge running the matching Check script and a
		// popup tagged Popup that starts hidden.
		foreach (var achievement in new[] { "Intro", "Salle1", "Salle2", "Salle3", "Salle4", "Salle5", "Death", "Esc" })
		{
			var badge = At("Badge" + achievement);
			badge.AddComponent<GUITexture>().texture = new Texture2D("badge_" + achievement);
			badge.AddComponent(Script("Check" + achievement));
			var popup = At("Popup" + achievement, "Popup");
			var gui = popup.AddComponent<GUITexture>();
			gui.texture = new Texture2D("popup_" + achievement);
			gui.enabled = false;
			popup.AddComponent<Popup>();
		}
	}

	static GameObject Button(GameObject button, float x, float y)
	{
		button.AddComponent<AudioSource>();
		button.AddComponent<GUITexture>().pixelInset = new Rect(x, y, 120, 40);
		return button;
	}

	/// <summary>Builds room 1 (intro) to 6 (salle5), 100 units east of the one before.</summary>
	static void Room(int level)
	{
		// Rooms sit 100 units apart along x: intro at x 100, salle5 at x 600.
		var origin = new Vector3(100 * level, 0, 0);
		GameObject At(string name, float x, float z, string tag = "Untagged") => Make(name, tag, origin + new Vector3(x, 0, z));
		GameObject Solid(string name, float x, float z, string tag = "Untagged")
		{
			var obj = At(name, x, z, tag);
			obj.AddComponent<Collider>();
			obj.AddComponent<AudioSource>();
			return obj;
		}

		// Solid objects are placed at least 2 units apart, beyond the 1 unit at which the stub's
		// physics reports a touch, so nothing touches until a "go" command moves the player onto
		// one.
		var player = Solid("Player", 0, -2, "Player");
		var avatar = player.AddComponent<Avatar>();
		avatar.soundStep = new[] { Sound("step1"), Sound("step2") };
		avatar.soundDeath = Sound("death");
		avatar.soundDoor = Sound("door");
		avatar.soundKey = Sound("key");
		avatar.soundSaut = Sound("jump");
		avatar.soundInfraction = Sound("infraction");
		player.AddComponent<Lighter>().obj = Engine.Prefab("Light");
		var eye = Make("PlayerCamera", "MainCamera", player.transform.position, player);
		// The mask starts without the bits 256, 512 and 1024, so any of them that are set later
		// have been added after the room loaded.
		eye.AddComponent<Camera>().cullingMask = ~(256 | 512 | 1024);
		// The filtre object follows the player as its child and starts fully transparent black.
		avatar.filtre = Make("filtre", "Untagged", player.transform.position, player).AddComponent<GUITexture>();
		avatar.filtre.color = new Color(0, 0, 0, 0);
		eye.AddComponent<GUIScript>().guitexture = avatar.filtre;
		At("Spawn", 0, 0, "Spawn");

		var padlock = At("Lock", 0, 8, "lock");
		padlock.AddComponent<Renderer>();
		padlock.AddComponent<KeyGeneration>();
		for (int colour = 1; colour <= 5; colour++)
		{
			// Keys 1 to 5 sit at x −4, −2, 0, 2 and 4 along z 6, each holding its colorIndex from
			// 1 to 5.
			var key = Solid("Key" + colour, 2 * colour - 6, 6, "key");
			key.AddComponent<Renderer>();
			var paint = key.AddComponent<InitKeyColor>();
			paint.colorIndex = colour;
			paint.soundScintille = Sound("sparkle");
			Make("Sparkle" + colour, "Untagged", key.transform.position, key).AddComponent<ParticleEmitter>();
		}
		var door = At("Door", 0, 10, "Door");
		door.AddComponent<AudioSource>();
		// OpenDoor starts inactive, so GameObject.Find misses it until it is activated.
		Make("OpenDoor", "Untagged", door.transform.position, door).active = false;
		Solid("Exit", 0, 12).AddComponent<Escaping>().soundEscape = Sound("escape");

		var timer = At("Timer", -6, 0);
		timer.AddComponent<GUIText>();
		timer.AddComponent<AudioSource>().clip = Sound("hurry");
		timer.AddComponent<Timer>().soundInfraction = Sound("infraction");

		// Each room builds a fresh Bullet prefab outside the scene; the turret's shots are copies
		// of it.
		var bullet = Engine.Prefab("Bullet");
		bullet.AddComponent<Collider>();
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<AudioSource>();
		var hit = bullet.AddComponent<Bullet>();
		hit.soundColision = Sound("hit");
		hit.soundInfraction = Sound("infraction");
		var turret = At("Turret", 8, 0);
		turret.AddComponent<AudioSource>();
		var gun = turret.AddComponent<Turret>();
		gun.bullet = bullet;
		gun.shotDirection = new Vector3(0, 25, 0);
		gun.delay = 3;
		gun.soundShot = Sound("shot");

		var dopple = Solid("DoppleDanger", -8, 0).AddComponent<DoppleDanger>();
		dopple.soundColision = Sound("hit");
		dopple.soundInfraction = Sound("infraction");
		Solid("Hazard", -8, 4).AddComponent<Teleport>().soundColision = Sound("hit");

		At("Sequence", -6, 8).AddComponent<Sequence>();
		// Tiles 0 to 5 sit at x −5 to 5 in steps of 2 along z −6.
		for (int id = 0; id < 6; id++)
		{
			var tile = Solid("Tile" + id, 2 * id - 5, -6).AddComponent<OrdreSequence>();
			tile.id = id;
			tile.soundDalle = Sound("tile");
			tile.soundInfraction = Sound("infraction");
			tile.soundDoor = Sound("door");
		}
		// Room 1 gets SecretSalleIntro, and room n gets SecretSalle(n − 1); room 3, for example,
		// gets SecretSalle2.
		At("Trapdoor", 6, 4).AddComponent(Script(level == 1 ? "SecretSalleIntro" : "SecretSalle" + (level - 1)));
	}
}
