// The engine's part for the game's scripts: builds the scenes and prefabs they load out of plain
// objects (fields set as an inspector would, blank placeholders for art), starts the ad stand-in,
// loads StartSurface, then reads commands from standard input, one a line, until input ends:
//   click NAME | press NAME | release NAME | key KEY | axis VALUE | drag X1 Y1 X2 Y2
//   move NAME X Y Z [YAW] | frames N | show NAME
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Start and Do are public, so a caller can build the scenes and send commands without standard
/// input; Main only joins them to the console.
/// </summary>
public static class Play
{
	/// <summary>
	/// Null until the first Start, which sets it once; later Starts keep the same local ad server
	/// and port.
	/// </summary>
	static WebProxy adProxy;

	static void Main()
	{
		Start();
		// Each line goes to Do, and the loop ends when ReadLine returns null at the end of input.
		for (string line; (line = Console.ReadLine()) != null;) Do(line);
	}

	/// <summary>Registers the scenes and prefabs, points the ad requests at the ad stand-in and loads StartSurface.</summary>
	public static void Start()
	{
		// HttpClient.DefaultProxy applies to every HttpClient created afterwards without a proxy
		// of its own, so the banner, image and click requests reach the local server while keeping
		// their own URLs.
		if (adProxy == null) HttpClient.DefaultProxy = adProxy = new WebProxy("http://127.0.0.1:" + AdServer.Start());
		// Clear destroys every object, kept ones included, and runs one frame so the destructions
		// take effect; a second Start therefore begins from an empty world. The scene and prefab
		// tables are not emptied: the lines below overwrite their entries.
		Engine.Clear();
		Scene("StartSurface", StartSurface);
		Scene("ChooseLevel", ChooseLevel);
		Scene("Help", Help);
		Scene("Airport", root => { Make<LoadingWidgetInstance>("LoadingWidgetInstance", root); Make<tk2dUIManager>("tk2dUIManager", root); });
		// changeScene's text field gets a Progress text mesh, a sibling under the same root.
		Scene("ChangeScene", root => Make<changeScene>("changeScene", root).text = Make<tk2dTextMesh>("Progress", root));
		// Scenes Level1 to Level20 each hold only a Loader. All twenty Prefab/LevelN entries use
		// the same Level builder, so the levels differ only in what the scripts do with them.
		for (int n = 1; n <= 20; n++)
		{
			Scene("Level" + n, root => Make<Loader>("Loader", root));
			Engine.prefabs["Prefab/Level" + n] = Tree("Level", Level);
		}
		Engine.prefabs["Prefab/Tractor"] = Tree("Tractor", Tractor);
		Engine.prefabs["Prefab/WinMenu"] = Tree("WinMenu", WinMenu);
		// Unlike the other trees, the loading control sits on the root itself; its bar is a child.
		Engine.prefabs["Prefab/Loading"] = Tree("LoadingWidget", root => root.AddComponent<LoadingWidgetControl>().loading = Make<tk2dTiledSprite>("LoadingBar", root));
		// The banner is nested four deep: root, AdPanel, AdAnchor, AdWidget, then Banner, which
		// carries houseadnew and its named material.
		Engine.prefabs["housead"] = Tree("housead", root => Make<houseadnew>("Banner", Make("AdWidget", Make("AdAnchor", Make("AdPanel", root)))).tempmat = new Material { name = "BannerMaterial" });
		// LoadLevel builds the scene at once, before Start returns. The scripts' Start and Update
		// messages wait for the first frame that a command steps.
		Application.LoadLevel("StartSurface");
	}

	/// <summary>Runs one command; an unknown command or name prints a line saying so.</summary>
	public static void Do(string line)
	{
		// Splitting with RemoveEmptyEntries lets extra spaces pass. A blank line gives no words,
		// returns before the echo and prints nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Console.WriteLine("> " + line);
		GameObject go = null;
		// Commands that name an object are checked first: a missing name or one that Find cannot
		// resolve prints one line and runs nothing. For any other command, missing or malformed
		// arguments throw inside the try and are reported by the catch.
		if (new[] { "click", "press", "release", "move", "show" }.Contains(w[0]) && (w.Length < 2 || (go = Find(w[1])) == null))
		{
			Console.WriteLine("no object named " + (w.Length < 2 ? "(none)" : w[1]));
			return;
		}
		try
		{
			switch (w[0])
			{
				case "click": Click(go); break;
				// Press and release change only the button's state. No frame runs until a later
				// command steps one.
				case "press": go.GetComponent<tk2dButton>().Press(); break;
				case "release": go.GetComponent<tk2dButton>().Release(); break;
				// Input.EndFrame clears keyUp at the end of every frame, so the key is released
				// for exactly the one frame stepped here. The name is matched to KeyCode ignoring
				// case.
				case "key": Input.keyUp = Enum.Parse<KeyCode>(w[1], true); Engine.Step(); break;
				// The axis value stays until another axis command changes it, and no frame is
				// stepped.
				case "axis": Input.axes["Horizontal"] = Number(w[1]); break;
				case "drag": Drag(Number(w[1]), Number(w[2]), Number(w[3]), Number(w[4])); break;
				case "move":
					// The world position and the yaw are set directly, with no frame stepped, so
					// physics and scripts see the new pose on the next frame.
					go.transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
					if (w.Length > 5) go.transform.rotation = Quaternion.Euler(0, Number(w[5]), 0);
					break;
				// int.Parse uses the current culture, unlike Number. A count of zero or less runs
				// no frame.
				case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Step(); break;
				case "show": Show(go); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) { Console.WriteLine("cannot run '" + line + "': " + e.Message); }
	}

	/// <summary>
	/// The invariant culture makes "1.5" parse the same whatever the machine's locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>The active object of that name, else an inactive one.</summary>
	public static GameObject Find(string name) => GameObject.Find(name) ?? Engine.objects.FirstOrDefault(o => o.name == name && o != null);

	/// <summary>A touch on the object: its tk2d item takes it, else NGUI's OnClick message goes to it.</summary>
	static void Click(GameObject go)
	{
		var item = go.GetComponent<tk2dUIItem>();
		// No frame is stepped, so anything the click starts waits for the next frame.
		if (item != null) item.Click();
		else go.SendMessage("OnClick");
	}

	/// <summary>Presses the mouse at the first point, moves it to the second over five frames, and releases it there.</summary>
	static void Drag(float x1, float y1, float x2, float y2)
	{
		// The button goes down before the first frame, so that frame reports GetMouseButtonDown at
		// the first point.
		Input.mouseHeld = true;
		// Six held frames with i from 0 to 5 put the mouse at fifths of the way. For example, drag
		// 0 0 100 50 visits (0,0), (20,10), (40,20), (60,30), (80,40) and (100,50).
		for (int i = 0; i <= 5; i++)
		{
			Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, 0);
			Engine.Step();
		}
		// A seventh frame with the button up reports GetMouseButtonUp at the last point, since the
		// previous frame was held.
		Input.mouseHeld = false;
		Engine.Step();
	}

	/// <summary>
	/// Prints the object's active state, position and scale, then one line for each component other
	/// than Transform, with a disabled mark and every public instance field. Properties are not
	/// listed.
	/// </summary>
	static void Show(GameObject go)
	{
		Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", scale " + go.transform.localScale);
		foreach (var c in go.GetComponents<Component>().Where(c => c is not Transform))
			Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled) " : " ")
				+ string.Join(", ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Text(f.GetValue(c)))));
	}

	/// <summary>
	/// The order of the cases matters: a string is IEnumerable and would otherwise print as a list
	/// of characters. Lists print their items recursively, and formattable values use the invariant
	/// culture.
	/// </summary>
	static string Text(object value) => value switch
	{
		null => "null",
		string s => s,
		IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]",
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		_ => value.ToString(),
	};

	/// <summary>A tree built inactive and woken whole, as the engine loads a scene or a prefab.</summary>
	static Func<GameObject> Tree(string name, Action<GameObject> fill) => () =>
	{
		// Each call of the returned function builds a new tree with new components.
		var root = new GameObject(name);
		// Engine.Added wakes a script only if its object is active in the hierarchy. Filling the
		// tree under an inactive root therefore delays every Awake and OnEnable until
		// SetActive(true), after all fields below have been set.
		root.SetActive(false);
		fill(root);
		root.SetActive(true);
		return root;
	};

	/// <summary>
	/// The scene table holds an Action, so the built root is dropped here; it stays in the engine's
	/// object list.
	/// </summary>
	static void Scene(string name, Action<GameObject> fill) => Engine.scenes[name] = () => Tree(name, fill)();

	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are offsets from the parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Make<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component =>
		Make(name, parent, x, y, z).AddComponent<T>();

	/// <summary>
	/// Without a target or method name the button sends no click message; scripts that hold it in a
	/// field handle it themselves.
	/// </summary>
	static tk2dUIItem Button(string name, GameObject parent, GameObject target = null, string method = "")
	{
		var button = Make<tk2dUIItem>(name, parent);
		button.sendMessageTarget = target;
		button.SendMessageOnClickMethodName = method;
		return button;
	}

	static tk2dUIToggleButton Toggle(string name, GameObject parent)
	{
		var toggle = Make<tk2dUIToggleButton>(name, parent);
		// The On and Off sprites are children of the toggle, and the Off one starts hidden to
		// match isOn being true.
		toggle.onStateGO = Make<tk2dSprite>(name + "On", toggle.gameObject).gameObject;
		toggle.offStateGO = Make<tk2dSprite>(name + "Off", toggle.gameObject).gameObject;
		toggle.offStateGO.SetActive(false);
		toggle.isOn = true;
		return toggle;
	}

	static tk2dButton Pedal(string name, GameObject parent)
	{
		var pedal = Make<tk2dButton>(name, parent);
		// The sprite sits on the pedal's own object, where GameMain finds it with GetComponent,
		// for example for the spray button.
		pedal.gameObject.AddComponent<tk2dSprite>();
		return pedal;
	}

	static AudioSource Sound(string name, GameObject parent) => Make<AudioSource>(name, parent);

	static void Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		// The collider is on the object itself, not on a child, and is sized from the arguments.
		// Trigger boxes are used only by the stop cubes.
		var box = go.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
	}

	static Camera MainCamera(GameObject root, float size)
	{
		// The camera is placed 10 units back on z and tagged MainCamera so that Camera.main
		// returns it. Its AudioSource is on the same object.
		var camera = Make<Camera>("Main Camera", root, 0, 0, -10);
		camera.gameObject.tag = "MainCamera";
		camera.orthographicSize = size;
		camera.gameObject.AddComponent<AudioSource>();
		return camera;
	}

	static ParticleEmitter Emitter(string name, GameObject parent, float emission)
	{
		var emitter = Make<ParticleEmitter>(name, parent);
		emitter.minEmission = emitter.maxEmission = emission;
		// The count is the emission truncated, for example 10 gives 10 and 2.5 would give 2.
		emitter.particleCount = (int)emission;
		return emitter;
	}

	static void StartSurface(GameObject root)
	{
		MainCamera(root, 5);
		var data = Make<GameData>("GameData", root).gameObject;
		// The four buttons send their named methods to the GameData object.
		Button("Play", root, data, "LoadChooseLevel");
		Button("HelpButton", root, data, "LoadHelp");
		Button("Rate", root, data, "Rate");
		Button("MoreGames", root, data, "MoreGames");
	}

	static void ChooseLevel(GameObject root)
	{
		var chooser = Make<ChooseLevelControl>("ChooseLevelControl", root);
		chooser.UICamera = MainCamera(root, 9);
		chooser.pagesParent = Make("Pages", root);
		chooser.pages = new GameObject[20];
		chooser.levels = new LevelButtonControl[20];
		chooser.dots = new tk2dSprite[20];
		for (int i = 0; i < 20; i++)
		{
			string n = (i + 1).ToString();
			// The pages are spaced 18 units apart on x: page 1 at 0, page 2 at 18, page 20 at 342.
			chooser.pages[i] = Make("Page" + n, chooser.pagesParent, 18 * i);
			var level = chooser.levels[i] = Make<LevelButtonControl>("Button_" + n, chooser.pages[i]);
			level.button = level.gameObject.AddComponent<tk2dUIItem>();
			level.lockLevel = Make<tk2dSprite>("Lock" + n, level.gameObject);
			level.lockLevel.gameObject.AddComponent<Renderer>();
			level.levelNum = Make<tk2dTextMesh>("Number" + n, level.gameObject);
			level.star1 = Make<tk2dSprite>("Star" + n + "_1", level.gameObject);
			level.star2 = Make<tk2dSprite>("Star" + n + "_2", level.gameObject);
			level.star3 = Make<tk2dSprite>("Star" + n + "_3", level.gameObject);
			// The dots hang from the root, not from the pages, so they stay in place.
			chooser.dots[i] = Make<tk2dSprite>("Dot" + n, root);
		}
		chooser.b_Goback = Button("Back", root);
		chooser.b_moreGames = Button("MoreGames", root);
		// Start registers the prefabs before the first scene is loaded, so by the time this runs
		// Resources.Load finds Prefab/Loading.
		chooser.loadingPlayerPrefs = (GameObject)Resources.Load("Prefab/Loading");
	}

	static void Help(GameObject root)
	{
		MainCamera(root, 5);
		var help = Make<HelpControl>("HelpControl", root);
		help.pagesParent = Make("HelpPages", root);
		help.pages = new GameObject[4];
		// The four help pages are spaced 3.3 units apart on x.
		for (int i = 0; i < 4; i++) help.pages[i] = Make("HelpPage" + (i + 1), help.pagesParent, 3.3f * i);
		help.b_nextPage = Button("Next", root, help.gameObject, "NextPage");
		// Previous is kept in no HelpControl field; it works only through its PrePage message.
		Button("Previous", root, help.gameObject, "PrePage");
		help.b_mainmenu = Button("MainMenu", root, help.gameObject, "MainMenu");
	}

	static void Tractor(GameObject root)
	{
		var car = Make<Car>("Truck", root);
		var body = car.gameObject;
		body.AddComponent<Rigidbody>();
		body.AddComponent<physicStop>();
		// The body's box is on a child raised 1 unit, 2 by 2 by 4 in size, with its long side on
		// z.
		Box(Make("CarCollider", body, 0, 1, 0), 2, 2, 4);
		car.wfl = Wheel("WheelFL", body, -1.2f, 1.5f);
		car.wfr = Wheel("WheelFR", body, 1.2f, 1.5f);
		// The rear wheels are held in one-element arrays, while the front wheels are single
		// fields.
		car.wbl = new[] { Wheel("WheelBL", body, -1.2f, -1.5f) };
		car.wbr = new[] { Wheel("WheelBR", body, 1.2f, -1.5f) };
		car.leftLight = Make<Light>("LeftLight", body, -1, 1, -2);
		car.rightLight = Make<Light>("RightLight", body, 1, 1, -2);
		car.motoSounds = new[] { Sound("EngineSound", body) };
		car.godPoint = new[] { Make("GodPoint", body, 0, 8, -10) };
		car.fistCamera = Make<Camera>("FirstCamera", body, 0, 2, 1);
		car.targetPoint = Make("TargetPoint", body, 0, 1, 0);

		var main = Make<GameMain>("GameMain", root);
		var ui = main.gameObject;
		main.Timetext = Make<tk2dTextMesh>("TimeText", ui);
		main.truckMenu = Make("TruckMenu", ui);
		main.gasButton = Pedal("Gas", main.truckMenu);
		main.breakeButton = Pedal("Brake", main.truckMenu);
		main.TierodButton = Toggle("Direction", main.truckMenu);
		main.pan = Make<PanCtrl>("SteeringWheel", main.truckMenu, -4, -2.5f);
		main.pan.UICamera = Make<Camera>("UICamera", ui, 0, 0, -10);
		main.sprayMenu = Make("SprayMenu", ui);
		main.sprayButton = Pedal("Spray", main.sprayMenu);
		main.sprayButtonSprite = main.sprayButton.GetComponent<tk2dSprite>();
		main.waterGroove = Make<tk2dTiledSprite>("WaterGauge", main.sprayMenu);
		main.waterGroove.dimensions = new Vector2(40, 194);
		main.sprayJoyStick = Make<MPJoystick>("SprayJoystick", main.sprayMenu);
		main.spray = Make<SprayControl>("SprayControl", ui);
		// The spray is parented to the truck body so it moves with it. Its object name,
		// waterSpray, is the one the fires check.
		main.spray.waterSpray = Make<ParticleEmitter>("waterSpray", body, 0, 1.5f, 2.5f);
		main.controlModeChangeButton = Toggle("Mode", ui);
		main.controlModeChangeButton.sendMessageTarget = ui;
		// Toggling the mode sends OnChangeDrivingMode to GameMain's object.
		main.controlModeChangeButton.SendMessageOnToggleMethodName = "OnChangeDrivingMode";
		// FlashControl and its sprite sit on the Mode toggle's own object.
		main.spraySpriteFlash = main.controlModeChangeButton.gameObject.AddComponent<FlashControl>();
		main.spraySpriteFlash.flashSprite = main.controlModeChangeButton.gameObject.AddComponent<tk2dSprite>();
		main.changeViewButton = Button("View", ui);
		main.stopButton = Toggle("Stop", ui);
		main.uiManager = Make<tk2dUIManager>("UIManager", ui);
		main.bgmSound = Sound("Music", ui);
		main.loadingPlayerPrefs = (GameObject)Resources.Load("Prefab/Loading");
		main.godCamera = Make<CameraFollow>("GodCamera", root, 0, 8, -10);
		main.godCamera.gameObject.AddComponent<Camera>();

		var stop = main.stopMenu = Make<StopMenu>("StopMenu", ui);
		stop.continueButton = Button("Continue", stop.gameObject);
		stop.chooseButton = Button("StopChoose", stop.gameObject);
		stop.retryButton = Button("StopRetry", stop.gameObject);
		stop.backButton = Button("StopBack", stop.gameObject);
		stop.textSprite = Make<tk2dSprite>("StopText", stop.gameObject);
		// The stop menu holds the same Stop toggle that GameMain holds.
		stop.stopButton = main.stopButton;

		var over = Make<GameOverMenu>("GameOverMenu", ui);
		over.chooseButton = Button("OverChoose", over.gameObject);
		over.retryButton = Button("OverRetry", over.gameObject);
		over.backButton = Button("OverBack", over.gameObject);
		over.textSprit = Make<tk2dSprite>("OverText", over.gameObject);
		over.gameOverSound = Sound("GameOverSound", over.gameObject);

		var tutorial = Make<DisplayWidgetsControl>("Tutorial", ui);
		tutorial.widgets = new[] { Make("Tip1", tutorial.gameObject), Make("Tip2", tutorial.gameObject), Make("Tip3", tutorial.gameObject) };
		tutorial.buttons = new[] { Button("TutorialButton", tutorial.gameObject) };
	}

	static WheelCollider Wheel(string name, GameObject body, float x, float z)
	{
		// Each wheel's collider and its wheelbang model share a position 0.5 up. The model is
		// linked to the collider through CorrespondingCollider.
		var wheel = Make<WheelCollider>(name, body, x, 0.5f, z);
		Make<wheelbang>(name + "Model", body, x, 0.5f, z).CorrespondingCollider = wheel;
		return wheel;
	}

	// One builder serves all 20 levels: the parking stage, its arrow, a fire, a static and a
	// movable obstacle, and the ground.
	static void Level(GameObject root)
	{
		// The ground is a 400 by 1 by 400 box centred at y -0.5, so its top lies at y 0. It is
		// tagged Plane.
		var ground = Make("Ground", root, 0, -0.5f, 0);
		ground.tag = "Plane";
		Box(ground, 400, 1, 400);
		// The stage is at z 20, and its cubes at local z -1 and 1 end up at world z 19 and 21.
		var stage = Make<StopStage>("StopStage", root, 0, 0, 20);
		stage.cube1 = Cube("StopCube1", stage, -1);
		stage.cube2 = Cube("StopCube2", stage, 1);
		var arrow = Make<ArrowControl>("Arrow", root, 0, 0, 20);
		arrow.arrow = new Material { name = "ArrowMaterial" };
		arrow.offsetSpeed = 0.01f;

		// The fire stands 35 units ahead of the origin. Its glow and smoke start at emission 10,
		// its sparks at 5, and its two flames at 20 each.
		var fire = Make<FireParticleControl>("Fire", root, 0, 1, 35);
		fire.gameObject.AddComponent<AudioSource>();
		Box(fire.gameObject, 4, 2, 4);
		fire.lightSource = Make<Light>("FireLight", fire.gameObject);
		fire.lightSource.intensity = 2;
		fire.glowParticle = Emitter("Glow", fire.gameObject, 10);
		fire.SmokeParticle = Emitter("Smoke", fire.gameObject, 10);
		fire.sparksParticle = Emitter("Sparks", fire.gameObject, 5);
		fire.fireParticle = new[] { Emitter("Flame1", fire.gameObject, 20), Emitter("Flame2", fire.gameObject, 20) };
		fire.decreaseSpeed = 10;

		// The static body has a box and a sound but no Rigidbody; the movable one has a Rigidbody
		// and physicStop.
		var still = Make<JingtaiBody>("JingtaiBody", root, 10, 1, 10);
		Box(still.gameObject, 2, 2, 2);
		still.hitSound = Sound("JingtaiSound", still.gameObject);
		var movable = Make<DongtaiBody>("DongtaiBody", root, -10, 1, 10);
		Box(movable.gameObject, 2, 2, 2);
		movable.gameObject.AddComponent<Rigidbody>();
		movable.gameObject.AddComponent<physicStop>();
		movable.hitSound = Sound("DongtaiSound", movable.gameObject);
	}

	static StopCube Cube(string name, StopStage stage, float z)
	{
		var cube = Make<StopCube>(name, stage.gameObject, 0, 1, z);
		// The cube's box is a trigger, 2 units on a side.
		Box(cube.gameObject, 2, 2, 2, true);
		cube.gameObject.AddComponent<Renderer>();
		cube.stage = stage;
		return cube;
	}

	static void WinMenu(GameObject root)
	{
		// GameWinMenu goes on the prefab's root, and its stars and buttons are children of that
		// root.
		var win = root.AddComponent<GameWinMenu>();
		win.s1 = Make("WinStar1", root);
		win.s2 = Make("WinStar2", root);
		win.s3 = Make("WinStar3", root);
		win.nextButton = Button("NextLevel", root);
		win.backButton = Button("WinBack", root);
		win.resetButton = Button("Replay", root);
		win.chooseButton = Button("WinChoose", root);
		win.starSound = Sound("StarSound", root);
		win.winSound = Sound("WinSound", root);
		win.loadingPlayerPrefs = (GameObject)Resources.Load("Prefab/Loading");
	}
}
