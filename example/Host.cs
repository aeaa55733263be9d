// The example, standing in for the engine's player: it builds each scene that the scripts of src/
// expect, runs frames, and turns typed commands into the touches and button presses they receive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Only these names load. A LoadLevel request for any other name prints "no scene" and leaves
	/// the current scene and its objects as they were.
	/// </summary>
	static string[] scenes = { "Menu", "LevelSelect", "Map", "level1", "level2", "level" };
	/// <summary>
	/// Screen's buttons line lists every shown object with one of these names, in scene order.
	/// </summary>
	static string[] buttons = { "gauche", "droite", "Start", "BuyAll", "buy", "Map", "haut", "bas", "next", "back" };
	public string scene;

	// GameManager's inspector values are set once, as the first scene would; textures are blank.
	public Host(string first)
	{
		// Destroying everything, kept objects included, lets a new Host start from an empty scene
		// even after an earlier Host left a GameManager or player behind.
		Engine.Unload(true);
		// AddComponent runs Awake at once, so GameManager.me points at this manager before any
		// scene script starts, and the manager stays through later loads.
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.money = 300;
		for (int i = 0; i < 3; i++)
		{
			// Cars cost 0, 300 and 600. Levels cost 0, 200 and 400, with speeds 120, 150 and 180.
			// Only car0 and level0 start owned.
			manager.car.Add(new Item { name = "car" + i, texture = new Texture { name = "car" + i }, cost = 300 * i, igot = i == 0 });
			manager.level.Add(new Item { name = "level" + i, texture = new Texture { name = "level" + i }, cost = 200 * i, igot = i == 0, speed = 120 + 30 * i });
		}
		manager.lvl = new[] { 0, 3, 0, 1, 0, 2 };
		// levelStars is static, so it is replaced here, or stars from an earlier Host would
		// remain. Stars are set at indexes 0 and 11 and read at label-1, so buttons 1 and 12 get
		// stars.
		GameManager.levelStars = new int[20];
		GameManager.levelStars[0] = 3;
		GameManager.levelStars[11] = 1;
		// Only the children's names and the TextMesh are given. Resources.Add then takes the
		// prefab out of the scene, so it can be loaded by name but is never shown or found.
		GameObject prefab = new GameObject("BtContainer");
		Child("A_LevelText", prefab).AddComponent<TextMesh>();
		Child("Locked", prefab);
		Child("Stars", prefab);
		Child("BtBase", prefab);
		Resources.Add(prefab);
		Load(first);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// Builds the scene in place of the current one, keeping what is kept across loads.
	public void Load(string name)
	{
		// The current scene is kept unchanged, and no frames run.
		if (!scenes.Contains(name))
		{
			Console.WriteLine("no scene " + name);
			return;
		}
		// Only objects not marked DontDestroyOnLoad go, so the GameManager and any player survive
		// the load.
		Engine.Unload(false);
		scene = name;
		Console.WriteLine("scene " + name + " loaded");
		// Both menus get the same objects and differ only in the script placed on select_menu.
		if (name == "Menu" || name == "LevelSelect")
		{
			GameObject menu = new GameObject("select_menu");
			AudioSource son = menu.AddComponent<AudioSource>();
			if (name == "Menu")
				menu.AddComponent<MenuCreatorCar>().son = son;
			else
				menu.AddComponent<MenuCreatorLevel>().son = son;
			// The arrows are children of select_menu, so once a script hides one, Find no longer
			// returns it.
			Child("gauche", menu);
			Child("droite", menu);
			foreach (string text in new[] { "money", "cost", "buy", "name", "speed" })
				new GameObject(text).AddComponent<EasyFontTextMesh>();
			new GameObject("Start");
			new GameObject("BuyAll");
			// The material starts with no texture. Screen prints whatever texture the menu script
			// puts there.
			new GameObject("image").AddComponent<Renderer>().sharedMaterial = new Material();
			// The car shown goes with the player from menu to menu, until the level shop clears it.
			GameObject player = new GameObject("player");
			player.tag = "Player";
			UnityEngine.Object.DontDestroyOnLoad(player);
		}
		else if (name == "Map")
		{
			GameObject map = new GameObject("Map");
			// Buttons 1 to 5 sit under Map, each with a badge child whose object and text are
			// handed to its Menu_info.
			for (int i = 1; i <= 5; i++)
			{
				GameObject button = Child(i.ToString(), map);
				Menu_info info = button.AddComponent<Menu_info>();
				info.obj = Child("badge", button);
				info.txt = info.obj.AddComponent<EasyFontTextMesh>();
			}
			MenuMap menuMap = new GameObject("MenuMap").AddComponent<MenuMap>();
			menuMap.Map = map;
			menuMap.txt = new GameObject("txt").AddComponent<EasyFontTextMesh>();
			menuMap.pagecount = 2;
			new GameObject("select_menu");
		}
		else
		{
			GameObject camera = new GameObject("camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			// The camera is turned 30 degrees about X, so its forward axis points down and ahead.
			camera.transform.rotation = Quaternion.Euler(new Vector3(30, 0, 0));
			new GameObject("pad").AddComponent<control>();
			foreach (string button in new[] { "haut", "bas", "gauche", "droite", "next", "back" })
				new GameObject(button).AddComponent<EasyButton>();
			GameObject target = new GameObject("target");
			target.transform.position = new Vector3(10, 0, 10);
			// flechelook sits on the child, at a local offset below and ahead of its separate
			// root.
			flechelook arrow = Child("arrow", new GameObject("arrow_root")).AddComponent<flechelook>();
			arrow.transform.localPosition = new Vector3(0, -1, 2);
			arrow.obj = target;
		}
		// A little over one second, so that the scripts' one-second start waits are over.
		Run(1.1f);
	}

	// Runs frames for that long, one at least; a level asked for is loaded when its frame ends.
	void Run(float seconds)
	{
		// One frame is 0.02 s, so "wait 2" runs 100 frames, the load's 1.1 runs 55, and 0 still
		// runs 1.
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			// The request is cleared before Load, because Load's own frames may set a new one. Any
			// frames left in this loop then run in the new scene.
			string level = Application.levelRequested;
			Application.levelRequested = null;
			if (level != null)
				Load(level);
		}
	}

	public void Command(string line)
	{
		// An empty line has no word[0]. The IndexOutOfRangeException is caught like any other bad
		// command.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// A parse error, a missing word, or a name that Find does not return lands in the
			// catch, and then no frame runs. Exceptions thrown inside scripts never reach here,
			// because Engine.Call prints them.
			switch (word[0])
			{
				case "swipe":
					// Enum.Parse is case-sensitive here, so only names spelled like Left or Up
					// match.
					Engine.Send("On_SwipeEnd", new Gesture { swipe = Enum.Parse<SwipeType>(word[1]) });
					break;
				case "tap":
					// Find gives null for a hidden or unknown name, and the gesture is still sent
					// with no picked object.
					Engine.Send("On_TouchStart", new Gesture { pickObject = GameObject.Find(word[1]) });
					break;
				case "press":
					GameObject.Find(word[1]).GetComponent<EasyButton>().Down();
					break;
				case "release":
					GameObject.Find(word[1]).GetComponent<EasyButton>().Up();
					break;
				case "call":
					// A method that takes one parameter receives null.
					Engine.Send(word[1], null);
					break;
				case "move":
					GameObject.Find(word[1]).transform.position = new Vector3(float.Parse(word[2]), float.Parse(word[3]), float.Parse(word[4]));
					break;
				case "wait":
					Run(float.Parse(word[1]));
					break;
				default:
					throw new FormatException();
			}
		}
		catch (Exception)
		{
			Console.WriteLine("wrong command: " + line);
			return;
		}
		// One frame after each command lets Update react to it. A wait also gets this extra frame.
		Run(0);
	}

	public string Screen()
	{
		GameManager manager = GameManager.me;
		StringBuilder s = new StringBuilder();
		s.AppendLine("[" + scene + "] money " + manager.money + ", incar " + manager.incar + ", inlevel " + manager.inlevel);
		// Objects under an inactive parent are left out, and parents come before their children.
		List<GameObject> shown = Engine.Objects().Where(o => o.activeInHierarchy).ToList();
		foreach (GameObject o in shown)
		{
			if (o.GetComponent<EasyFontTextMesh>() is EasyFontTextMesh text && text.Text != null)
				s.AppendLine(Path(o) + ": " + text.Text);
			if (o.GetComponent<Renderer>() is Renderer image)
				s.AppendLine(o.name + ": texture " + image.sharedMaterial.mainTexture);
			// A clip is short: once shown, it has ended.
			if (o.GetComponent<AudioSource>() is AudioSource son && son.isPlaying)
			{
				s.AppendLine(o.name + ": sound played");
				// The flag is reset so that each Play is reported on one screen only.
				son.isPlaying = false;
			}
			if (o.GetComponent<MenuMap>() is MenuMap map)
				s.AppendLine("map page " + map.page);
			if (o.GetComponent<control>() is control pad)
				s.AppendLine("pad: vertical " + pad.vertical + ", horizontal " + pad.horizontal);
			if (o.GetComponent<flechelook>() != null)
			{
				// Heading is atan2(x, z), the turn about Y from +Z, and tilt is asin(y). A forward
				// of (1, 0, 0) gives heading 90.0 and tilt 0.0.
				Vector3 f = o.transform.rotation * Vector3.forward;
				s.AppendLine("arrow: heading " + Degrees(MathF.Atan2(f.x, f.z)) + ", tilt " + Degrees(MathF.Asin(f.y)) + ", at " + o.transform.root.position);
			}
		}
		s.AppendLine("buttons: " + string.Join(" ", shown.Where(o => buttons.Contains(o.name)).Select(o => o.name)));
		// Each shown Stars object is listed by its parent's name, the button label, such as 1 and
		// 12.
		s.AppendLine("stars: " + string.Join(" ", shown.Where(o => o.name == "Stars").Select(o => o.transform.parent.gameObject.name)));
		return s.ToString();
	}

	static string Path(GameObject o)
	{
		// Builds names like 8/A_LevelText, the same path form that GameObject.Find accepts.
		return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
	}

	static string Degrees(float radians)
	{
		// Adding 0f turns a rounded -0 into 0, so -0.0 is never printed.
		return (MathF.Round(radians * 180 / MathF.PI, 1) + 0f).ToString("F1");
	}
}
