// The start: does the Unity player's part for the car customiser. It makes the objects that the scenes would hold (there are no scene files), runs the frames, turns typed taps, drags and text into touches, and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the car customiser from the console. Main builds a Player, and Start resets the frame
/// loop, registers assets, routes Application.sceneLoader to Load, loads the first scene (WebPlayer
/// with --web, otherwise Bootstrap) and runs its first frames. Load builds each scene's objects in
/// code: BuildCar makes the car and its controllers, and BuildUI makes the screens. Each input line
/// goes to Command, which turns tap, drag, type and wait into UICamera calls or a longer run and
/// then runs frames. Print writes only the lines of State's snapshot that differ from what _shown
/// last held.
/// </summary>
public class Player
{
	/// <summary>
	/// Must match the literal body name that ConditionParser.FixUpOriginals looks up; if it
	/// differs, that Find returns null.
	/// </summary>
	public const string CarName = "Tordavik 208 Full";
	/// <summary>
	/// Both the Resources keys made in RegisterAssets and the _prefabLocation values made in Entry
	/// are built from this prefix, so the two stay in step.
	/// </summary>
	const string Models = "20TH Models/";

	// The categories: "_" ones as they are, the others with their parts, under Assets/Resources/20TH Models/<name> FBX
	static readonly string[][] Categories =
	{
		new[] { "_PAINT" }, new[] { "_TEXTURES" }, new[] { "_WRAPS" },
		new[] { "RIM", "ALLOYS_BIGWHEELS_ALLOYS1", "ALLOYS_SPORT_ALLOYS2", "ALLOYS_CLASSIC_ALLOYS3" },
		new[] { "FULLBODYKIT", "Full kit 1", "Full kit 2", "Full kit 3", "Full_Kit_4_Rally" },
		new[] { "HEADLIGHT", "LIGHTS_NEON_UNDERGLOW", "LIGHTS_LED_STRIP", "LIGHTS_HALO_RINGS" },
		new[] { "FRONT BUMPER", "BUMPER_FRONT_SPORT", "BUMPER_FRONT_SPLITTER" },
		new[] { "WHEEL ARCH", "Wide wheel arches" },
		new[] { "SPOILER", "SPOILER_CAPE_SPOILER4", "SPOILER_DUCKTAIL_SPOILER1" },
		new[] { "EXHAUST", "EXHAUST_TWIN_EXHAUST1", "EXHAUST_DRAG_EXHAUST2" },
		new[] { "BACK BUMPER", "BUMPER_BACK_DIFFUSER" },
		new[] { "MIRRORS", "PARAMIRRORS_MIRRORS1" },
		new[] { "SIDE SKIRT", "SKIRTS_SIDE_SKIRT1" },
	};
	/// <summary>
	/// Each name is used three times: a material under "Textures/", an entry in the controller's
	/// material name list, and two atlas sprites ("Carbon" and "Carbon-hi"). A rename has to change
	/// all of them together.
	/// </summary>
	static readonly string[] Textures = { "Carbon", "Camo", "Fur" };
	/// <summary>
	/// Same threefold use as Textures, under "Wraps/".
	/// </summary>
	static readonly string[] Wraps = { "Flames", "Stripes" };
	// The paint swatches' colours, red, green and blue, in the order of ColourGridBuilder.Colours
	static readonly float[] Swatches = { 1f, 1f, 0f, 1f, 0.5f, 0f, 1f, 0f, 0f, 0.5f, 0.8f, 1f, 0f, 0f, 0.6f, 0.5f, 1f, 0.5f, 0f, 0.4f, 0f, 1f, 0.6f, 0.8f, 0.8f, 0.2f, 0.5f, 0.5f, 0f, 0.5f, 1f, 1f, 1f, 0.5f, 0.5f, 0.5f, 0.25f, 0.25f, 0.25f, 0f, 0f, 0f };

	/// <summary>
	/// Picks the first scene in Start and nothing else.
	/// </summary>
	readonly bool _web;
	/// <summary>
	/// Handed to each ScreenshotController that BuildUI makes.
	/// </summary>
	readonly string _uploadUrl;
	/// <summary>
	/// Every name passed to Load, in order and with repeats. A later "Start Again" appends
	/// Bootstrap a second time.
	/// </summary>
	readonly List<string> _scenes = new List<string>();
	/// <summary>
	/// The last printed value of each State key. A key that State stops returning keeps its old
	/// value here, so a return with the same value prints nothing.
	/// </summary>
	readonly Dictionary<string, string> _shown = new Dictionary<string, string>();

	public Player(bool web, string uploadUrl)
	{
		_web = web;
		_uploadUrl = uploadUrl;
	}

	public static void Main(string[] args)
	{
		// IndexOf gives -1 when the flag is absent. The URL is taken only when a word follows
		// "--upload", so a trailing "--upload" falls back to the default.
		int upload = Array.IndexOf(args, "--upload");
		Player player = new Player(Array.IndexOf(args, "--web") >= 0, upload >= 0 && upload + 1 < args.Length ? args[upload + 1] : "http://127.0.0.1:5080/");
		player.Start();
		// _shown is still empty, so this first Print writes every state line.
		player.Print();
		string line;
		// Stops at end of input, when ReadLine returns null, or at a line that trims to "quit".
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			player.Command(line.Trim());
			player.Print();
		}
	}

	// As the player does: the first scene, then its frames
	public void Start()
	{
		PlayerLoop.Reset();
		// Must come before the first Load, because BuildCar calls Resources.Load for its materials
		// straight away.
		RegisterAssets();
		// Scene loads that the scripts request, such as the "Start Again" button's Bootstrap, come
		// back into Load through this hook.
		Application.sceneLoader = Load;
		Load(_web ? "WebPlayer" : "Bootstrap");
		// Lets the first scene's frames run before the first Print.
		PlayerLoop.Run(0.2f);
	}

	public void Command(string line)
	{
		string[] words = line.Split(' ');
		// Everything after the first word, trimmed. "tap Take Photo" gives "Take Photo", and an
		// empty line gives an empty command and an empty rest, which ends at the help text.
		string rest = line.Substring(words[0].Length).Trim();
		// A wait whose number fails to parse gets 0 from TryParse's out, so "wait x" prints the
		// help text and then runs zero seconds. Other unknown commands never reach TryParse and
		// keep 0.2.
		float seconds = 0.2f;
		// Looked up for every command but used only by tap.
		GameObject touched = Touched(rest);
		// A tap with no matching object falls through to the last branch, which prints "nothing to
		// tap named" and the name.
		if (words[0] == "tap" && touched != null)
			UICamera.Tap(touched);
		else if (words[0] == "drag" && words.Length > 2)
			Drag(words);
		else if (words[0] == "type")
			UICamera.Type(rest);
		else if (words[0] != "wait" || !float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			Console.WriteLine(words[0] == "tap" ? "nothing to tap named " + rest : "commands: tap NAME, drag NAME DX [DY], type TEXT, wait SECONDS, quit");
		// Runs after every command, including unknown and failed ones.
		PlayerLoop.Run(seconds);
	}

	// The name may hold spaces: DX is the last word, or DX DY the last two where no object has the longer name
	void Drag(string[] words)
	{
		// dy stays 0 in the one-number form.
		float dx, dy = 0f;
		int n = words.Length;
		// First reading: every word between the verb and the last one is the name. "drag Scroll
		// Bar 30 5" tries the name "Scroll Bar 30"; if no collider has that name, the second
		// reading makes dy 5, the name "Scroll Bar" and DX 30.
		string name = string.Join(" ", words, 1, n - 2);
		GameObject touched = Touched(name);
		if (touched == null && n > 3 && float.TryParse(words[n - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
		{
			name = string.Join(" ", words, 1, n - 3);
			touched = Touched(name);
			// Moves the index so that words[n - 1] now points at DX rather than DY.
			n--;
		}
		// A DX that is not a number reports "nothing to drag", even when the object exists.
		if (touched != null && float.TryParse(words[n - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dx))
			UICamera.Drag(touched, new Vector2(dx, dy));
		else
			Console.WriteLine("nothing to drag named " + name);
	}

	// What a raycast would hit: an active object of that name with an enabled collider
	public static GameObject Touched(string name)
	{
		// Returns the first match in FindObjectsOfType's order, so with two enabled colliders of
		// the same name, which one is hit depends on that order.
		foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			if (c.enabled && c.name == name)
				return c.gameObject;
		return null;
	}

	// The lines of the state that changed since they were last printed
	public void Print()
	{
		foreach (KeyValuePair<string, string> line in State())
		{
			string shown;
			if (!_shown.TryGetValue(line.Key, out shown) || shown != line.Value)
				Console.WriteLine(line.Key + ": " + line.Value);
			// Stored even when unchanged, so the next Print compares against the newest value.
			_shown[line.Key] = line.Value;
		}
	}

	public Dictionary<string, string> State()
	{
		Dictionary<string, string> state = new Dictionary<string, string>();
		state["scenes"] = string.Join(", ", _scenes);
		List<string> screens = new List<string>();
		// Lists only UI cameras whose Camera is enabled, by object name, for example "Dashboard
		// Camera".
		foreach (UICamera ui in Object.FindObjectsOfType(typeof(UICamera)))
			if (ui.camera.enabled)
				screens.Add(ui.name);
		state["screen"] = string.Join(", ", screens);
		Background background = (Background)Object.FindObjectOfType(typeof(Background));
		Texture shown = background != null ? background.GetComponent<UITexture>().mainTexture : null;
		// The parent is the Background Holder node, so its scale is printed beside the texture
		// name. "none" covers both no Background and no texture.
		state["background"] = shown != null ? shown.name + " at " + background.transform.parent.localScale : "none";
		List<string> grid = new List<string>(), buttons = new List<string>();
		foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
		{
			UIImageButton image = c.GetComponent<UIImageButton>();
			// The sprite's name is added only when it differs from the collider's name. A "Left
			// Arrow" showing arrow-left prints "Left Arrow=arrow-left", and a disabled collider
			// adds " (disabled)".
			string label = c.name + (image != null && image.target.spriteName != c.name ? "=" + image.target.spriteName : "") + (c.enabled ? "" : " (disabled)");
			(c.GetComponent<UIDragPanelContents>() != null || c.GetComponent<SetCarColour>() != null ? grid : buttons).Add(label);
		}
		state["grid"] = string.Join(" | ", grid);
		state["buttons"] = string.Join(" | ", buttons);
		UIDraggablePanel panel = (UIDraggablePanel)Object.FindObjectOfType(typeof(UIDraggablePanel));
		// The panel's local x with no decimals, or "none" when no panel is found.
		state["scroll"] = panel != null ? panel.transform.localPosition.x.ToString("F0") : "none";
		UIInput pin = (UIInput)Object.FindObjectOfType(typeof(UIInput));
		state["pin"] = pin != null ? pin.label.text : "none";
		List<string> effects = new List<string>();
		foreach (UIWidget w in Object.FindObjectsOfType(typeof(UIWidget)))
			if (w.GetComponent<Fader>() != null || w.GetComponent<AnimatedSprite>() != null || w.transform.parent.GetComponent<FlashingImage>() != null)
				effects.Add(w.name + " " + (w is UISprite ? ((UISprite)w).spriteName + " " : "") + w.alpha.ToString("F2"));
		foreach (AudioSource sound in Object.FindObjectsOfType(typeof(AudioSource)))
			effects.Add(sound.name + (sound.isPlaying ? " playing" : " quiet"));
		state["effects"] = string.Join(", ", effects);
		GameObject heading = GameObject.Find("Heading");
		// Shows the heading's sprite only while its UISprite is enabled.
		state["heading"] = heading != null && heading.GetComponent<UISprite>().enabled ? heading.GetComponent<UISprite>().spriteName : "none";
		CarBuilderController cbc = (CarBuilderController)Object.FindObjectOfType(typeof(CarBuilderController));
		// With no CarBuilderController, as in the WebPlayer scene before Car_WebPlayer loads, the
		// car keys are left out, and Print keeps their earlier values without reprinting them.
		if (cbc == null)
			return state;
		List<string> fitted = new List<string>(), pieces = new List<string>();
		// Every fitted mesh across all categories, in _parts order; the same names that
		// ConditionParser's rules are matched against.
		foreach (CarBuilderController.PartEntry pe in cbc._parts)
			foreach (CarBuilderController.PartMesh pm in pe._currentPrefabs)
				fitted.Add(pm.name);
		state["fitted"] = string.Join(", ", fitted);
		Transform car = cbc._car.transform.Find(CarName);
		// Only direct children of the body node, so Trunk, which sits under Back Bumper, is not
		// listed. Inactive ones show " (hidden)".
		for (int i = 0; i < car.GetChildCount(); i++)
			pieces.Add(car.GetChild(i).name + (car.GetChild(i).gameObject.active ? "" : " (hidden)"));
		state["car"] = string.Join(", ", pieces);
		Material[] paint = car.Find("Body").GetComponent<Renderer>().sharedMaterials;
		// Colour of the first shared material, plus the second material's name only when the body
		// holds more than one.
		state["paint"] = paint[0].color + (paint.Length > 1 ? " " + paint[1].name : "");
		Transform turned = cbc._car.transform;
		state["angle"] = turned.rotation.eulerAngles.y.ToString("F0");
		// The car built in BuildCar prints "scale 1.7". Height is the body node's local y, with
		// two decimals.
		state["placed"] = string.Format("scale {0:F1}, at {1}, height {2:F2}", turned.localScale.x, turned.position, car.localPosition.y);
		// Only the first renderer under Neon Lights, the first LEDs flare and the first LensFlares
		// flare are reported, though BuildCar makes two of each kind.
		state["lights"] = "neon " + GameObject.Find("Neon Lights").GetComponentInChildren<Renderer>().enabled + ", LEDs " + GameObject.FindGameObjectWithTag("LEDs").GetComponent<LensFlare>().enabled + ", lens " + GameObject.FindGameObjectWithTag("LensFlares").GetComponent<LensFlare>().color;
		NumberPlate plate = GameObject.Find("Number Plate Front").GetComponent<NumberPlate>();
		// The front plate's text while its NumberPlate is enabled, otherwise "off".
		state["plates"] = plate.enabled ? plate.GetComponent<TextMesh>().text : "off";
		state["opened"] = Application.lastOpenedURL ?? "nothing";
		return state;
	}

	// Blank placeholders for what the scripts load from Resources
	void RegisterAssets()
	{
		// Reddish; BuildCar gives this material to the Garage.
		MakeMaterial("Original-Changeable Material", new Color(0.8f, 0.1f, 0.1f));
		// White. Every registered part model and each of the car's pieces except Wheels use it.
		Material standard = MakeMaterial("Standard_Default-Changeable Material", Color.white);
		foreach (string texture in Textures)
			MakeMaterial("Textures/" + texture, Color.white);
		foreach (string wrap in Wraps)
			MakeMaterial("Wraps/" + wrap, Color.white);
		// Registered on its own, outside every category.
		Resources.Register("Ears", Piece("Ears", null, standard));
		// Index 0 is the category, so the parts start at 1, with keys such as "20TH Models/RIM
		// FBX/ALLOYS_SPORT_ALLOYS2". The one-element "_" categories register nothing.
		foreach (string[] category in Categories)
			for (int i = 1; i < category.Length; i++)
				Resources.Register(Models + category[0] + " FBX/" + category[i], Piece(category[i], null, standard));
	}

	static Material MakeMaterial(string path, Color colour)
	{
		// Takes the text after the last '/'. With no slash, LastIndexOf gives -1 and the whole
		// path is used.
		Material material = new Material() { name = path.Substring(path.LastIndexOf('/') + 1), color = colour };
		Resources.Register(path, material);
		return material;
	}

	void Load(string scene)
	{
		// Recorded before building, and every load adds fresh objects; nothing here removes those
		// of earlier scenes.
		_scenes.Add(scene);
		// Bootstrap builds its controller with the conditions text and the car at once. WebPlayer
		// builds only a controller, and the car comes with a later "Car_WebPlayer" load. Any other
		// name is taken as a UI scene.
		if (scene == "Bootstrap")
		{
			BootstrapControllerNew bootstrap = Node("Bootstrap", null).AddComponent<BootstrapControllerNew>();
			bootstrap.conditions = new TextAsset(Data("Conditions.txt"));
			BuildCar();
		}
		else if (scene == "WebPlayer")
			Node("Bootstrap", null).AddComponent<BootstrapController>();
		else if (scene == "Car_WebPlayer")
			BuildCar();
		else
			BuildUI(scene);
	}

	static string Data(string file)
	{
		// Read from a Resources folder beside the program; File.ReadAllText throws when the file
		// is absent.
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file));
	}

	static GameObject Node(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// Set after parenting, so x and y are relative to the parent; z is always 0.
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	// A piece of the car, or a part's model: a mesh with a changeable material
	static GameObject Piece(string name, GameObject parent, Material material)
	{
		GameObject go = Node(name, parent);
		go.tag = "Changeable";
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
		return go;
	}

	void BuildCar()
	{
		// The builder, colour setter, ratings and texture scripts share this one object.
		GameObject builder = Node("BuilderController", null);
		CarBuilderController cbc = builder.AddComponent<CarBuilderController>();
		SetCarColour colour = builder.AddComponent<SetCarColour>();
		RatingsController ratings = builder.AddComponent<RatingsController>();
		builder.AddComponent<SetCarTexture>();

		GameObject car = Node("Car", builder);
		car.tag = "Car";
		// Where the scene held the car: the place and size that ApplyMetaData, zoom out and Close put it back to
		car.transform.localPosition = new Vector3(1.35f, 0f, -1.04f);
		car.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		car.AddComponent<Rotator>()._zoomCar = true;
		car.AddComponent<Animation>();
		// The model's own material, until the garage puts its own on
		Material model = (Material)Resources.Load("Standard_Default-Changeable Material");
		// The body's children (Body, Front Bumper, Back Bumper and Wheels) are what State lists
		// under "car".
		GameObject body = Node(CarName, car);
		Piece("Body", body, model);
		Piece("Front Bumper", body, model);
		// Trunk hangs under Back Bumper, so only a path-style Find reaches it.
		Piece("Trunk", Piece("Back Bumper", body, model), model);
		// Wheels gets its own Tyres material and no Changeable tag.
		Node("Wheels", body).AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() { name = "Tyres" } };

		cbc._car = car;
		cbc._parts = new List<CarBuilderController.PartEntry>();
		// One entry per Categories row, in the same order.
		foreach (string[] category in Categories)
			cbc._parts.Add(Entry(category));
		// Paths such as "Assets/Resources/Textures/Carbon.mat".
		cbc._textureMaterialNames = new List<string>(Array.ConvertAll(Textures, t => "Assets/Resources/Textures/" + t + ".mat"));
		cbc._wrapMaterialNames = new List<string>(Array.ConvertAll(Wraps, w => "Assets/Resources/Wraps/" + w + ".mat"));
		colour.builderController = true;
		// The whole body node, not one piece of it.
		colour._originalFullbodyKit = body;
		ratings._cbc = cbc;
		ratings._ratingsAsset = new TextAsset(Data("Ratings.txt"));

		GameObject neon = Node("Neon Lights", null);
		foreach (string side in new[] { "Left", "Right" })
		{
			// Neon renderers and LED flares start off; the headlight flares start white.
			Node("Neon " + side, neon).AddComponent<MeshRenderer>().enabled = false;
			GameObject led = Node("LED " + side, null);
			led.tag = "LEDs";
			led.AddComponent<LensFlare>().enabled = false;
			GameObject lens = Node("Headlight " + side, null);
			lens.tag = "LensFlares";
			lens.AddComponent<LensFlare>().color = Color.white;
		}
		foreach (string plate in new[] { "Number Plate Front", "Number Plate Back" })
		{
			GameObject go = Node(plate, null);
			go.AddComponent<TextMesh>();
			// Starts disabled, so State prints "off" until a script enables it.
			go.AddComponent<NumberPlate>().enabled = false;
		}
		GameObject workshop = Node("Workshop Camera", null, 0f, 0.1f);
		workshop.AddComponent<Camera>();
		workshop.AddComponent<TiltShift>();
		Node("Garage", null).AddComponent<Garage>().material = (Material)Resources.Load("Original-Changeable Material");
	}

	static CarBuilderController.PartEntry Entry(string[] category)
	{
		// "_" categories keep their bare name. Others become, for example, "Assets/Resources/20TH
		// Models/RIM FBX".
		string name = category[0].StartsWith("_") ? category[0] : "Assets/Resources/" + Models + category[0] + " FBX";
		// Only HEADLIGHT allows several parts at once. The heading becomes "heading-RIM", and the
		// down texture becomes "RIM-down".
		CarBuilderController.PartEntry entry = new CarBuilderController.PartEntry() { _category = name, _buttonTextureUp = name, _buttonTextureDown = name + "-down", _heading = "heading-" + category[0], _allowMultiple = category[0] == "HEADLIGHT", _prefabs = new List<CarBuilderController.PartMesh>() };
		// Starts at 1 because index 0 is the category name.
		for (int i = 1; i < category.Length; i++)
		{
			string part = category[i];
			// The substring tests set each light flag on exactly one part: NEON on the underglow,
			// LED on the strip and HALO on the rings. Checked case-sensitively, no other part name
			// contains those strings.
			entry._prefabs.Add(new CarBuilderController.PartMesh()
			{
				_prefabLocation = Models + category[0] + " FBX/" + part,
				_buttonTextureUp = part,
				_buttonTextureDown = part + "-down",
				_heading = entry._heading,
				_height = part == "ALLOYS_BIGWHEELS_ALLOYS1" ? 0.1f : (part == "Full_Kit_4_Rally" ? 0.15f : 0f),
				_depth = part == "EXHAUST_DRAG_EXHAUST2" ? -1.2f : 0f,
				_xPos = part == "Wide wheel arches" ? 1.5f : 0f,
				_dontApplyTexture = category[0] == "FULLBODYKIT" || part.Contains("PARAMIRRORS"),
				_showNeon = part.Contains("NEON"),
				_LEDs = part.Contains("LED"),
				_changeLensColor = part.Contains("HALO"),
			});
		}
		return entry;
	}

	static UISprite Sprite(string name, GameObject parent, string sprite, float width, float height, float x = 0f, float y = 0f)
	{
		UISprite s = Node(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = sprite;
		// Width and height live in the local scale; z is kept at 1.
		s.transform.localScale = new Vector3(width, height, 1f);
		return s;
	}

	// A button: a collider, and the script that takes the tap
	static T Button<T>(string name, GameObject parent, float x = 0f, float y = 0f) where T : Component, new()
	{
		GameObject go = Node(name, parent, x, y);
		// Every button gets the same 100 by 40 box, enabled, so Touched and State find it by name.
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
		return go.AddComponent<T>();
	}

	static UICamera MakeCamera(string name, GameObject parent)
	{
		GameObject go = Node(name, parent);
		go.AddComponent<Camera>();
		return go.AddComponent<UICamera>();
	}

	static Texture2D MakeTexture(string name)
	{
		// Each background is a blank 1024 by 768 texture that differs only by name.
		return new Texture2D(1024, 768) { name = name };
	}

	// The grid's button: BG, and under a holder the image button with its sprite
	static GameObject GridButtonPrefab()
	{
		GameObject button = Node("Button", null);
		Sprite("BG", button, "button-bg", 130f, 70f);
		GameObject image = Node("ImageButton", Node("Holder", button));
		// The collider sits on ImageButton, so grid buttons are tapped and listed by that name.
		// Their sprite starts empty.
		image.AddComponent<BoxCollider>();
		UIImageButton imageButton = image.AddComponent<UIImageButton>();
		imageButton.target = Sprite("Sprite", image, "", 130f, 70f);
		image.AddComponent<UIButtonSound>();
		image.AddComponent<UIDragPanelContents>();
		Resources.Register("Prefabs/Grid Button", button);
		return button;
	}

	static GameObject Arrow(string name, GameObject parent, float x)
	{
		UIImageButton arrow = Button<UIImageButton>(name, parent, x);
		// From the first word, lowercased: "Left Arrow" gives "arrow-left".
		string sprite = "arrow-" + name.Split(' ')[0].ToLower();
		// All three states share one sprite, so hover and press leave the arrow's look unchanged.
		arrow.normalSprite = arrow.hoverSprite = arrow.pressedSprite = sprite;
		arrow.target = Sprite("Sprite", arrow.gameObject, sprite, 40f, 40f);
		arrow.gameObject.AddComponent<MoveGrid>().momentumAmount = 40f;
		return arrow.gameObject;
	}

	void BuildUI(string scene)
	{
		GameObject root = Node("UI Root", null);
		root.AddComponent<UIRoot>();
		UICamera dashboard = MakeCamera("Dashboard Camera", root);
		UICamera save = MakeCamera("Save Camera", root);
		// "UI_AndroidGL1" gets "Anchor-AndroidGL1"; any other scene gets "Anchor-" plus its name.
		GameObject anchor = Node(scene == "UI_AndroidGL1" ? "Anchor-AndroidGL1" : "Anchor-" + scene, dashboard.gameObject);

		GameObject backgroundObject = Node("Background", Node("Background Holder", anchor));
		backgroundObject.AddComponent<UITexture>();
		Background background = backgroundObject.AddComponent<Background>();
		background._dashboardBackground = MakeTexture("Dashboard");
		background._dashBlurBackground = MakeTexture("Dashboard Blurred");
		background._preShareBackground = MakeTexture("Pre-Share");
		background._finalBackground = MakeTexture("Final");
		background._fixedHeight = new Vector2(1024f, 768f);

		// The screenshot controller and the save screen
		ScreenshotController shots = Node("Screenshot Controller", root).AddComponent<ScreenshotController>();
		shots._background = background;
		shots._uploadUrl = _uploadUrl;
		// Background and screenshot controller hold each other.
		background._screenshotController = shots;
		GameObject saveAnchor = Node("Save Anchor", save.gameObject);
		shots._secondaryPanel = Node("Secondary Panel", saveAnchor);
		Button<TakePhoto>("Take Photo", shots._secondaryPanel)._takeScreenshot = shots;
		shots._finalPanel = Node("Final Panel", saveAnchor);
		Button<ShareOnFacebook>("Facebook", shots._finalPanel)._takeScreenshot = shots;
		Button<ShareOnTwitter>("Twitter", shots._finalPanel)._takeScreenshot = shots;
		Button<Donate>("Donate", shots._finalPanel)._takeScreenshot = shots;
		Button<MakeADonation>("Make A Donation", shots._finalPanel);
		// Its Bootstrap goes through Application.sceneLoader back into Load.
		Button<GoToLevelButton>("Start Again", shots._finalPanel).LevelName = "Bootstrap";
		shots._twitterPinPanel = Node("Twitter PIN Panel", saveAnchor);
		UIInput pin = Button<UIInput>("PIN Input", shots._twitterPinPanel);
		pin.label = Node("PIN Label", pin.gameObject).AddComponent<UILabel>();
		pin.gameObject.AddComponent<UIInputNumberValidator>();
		TwitterPIN_Done done = Button<TwitterPIN_Done>("PIN Done", shots._twitterPinPanel);
		done._takeScreenshot = shots;
		done._pinLabel = pin.label;
		Button<TwitterPIN_Cancel>("PIN Cancel", shots._twitterPinPanel)._takeScreenshot = shots;
		// Hidden until a Twitter share opens it.
		shots._twitterPinPanel.SetActiveRecursively(false);

		GameObject top = Node("Top Buttons", anchor, 0f, 22f);
		ToggleSaveScreen toSave = Button<ToggleSaveScreen>("Save", top);
		ToggleSaveScreen close = Button<ToggleSaveScreen>("Close", saveAnchor);
		// Close sits on the save screen, and Back To Garage sits on the final panel; Save sits on
		// the top row.
		close._closeButton = true;
		ToggleSaveScreen back = Button<ToggleSaveScreen>("Back To Garage", shots._finalPanel);
		back._finalScreen = true;
		back._rotation = Node("Rotation Panel", saveAnchor).AddComponent<UIPanel>();
		back._infoDialog = Node("Info Dialog", saveAnchor).AddComponent<UIPanel>();
		foreach (ToggleSaveScreen toggle in new[] { toSave, close, back })
		{
			toggle._Background = background;
			toggle._saveScreen = save;
			toggle._dashboard = dashboard;
			toggle._screenshotController = shots;
			// Each toggle gets its own empty list.
			toggle._exemptFromDisable = new List<BoxCollider>();
		}
		// Held hidden with the buttons under it, as the scene saved it
		shots._finalPanel.SetActiveRecursively(false);

		// The top buttons: reset, help, main menu
		Button<ResetCar>("Reset", top);
		GameObject helpPanel = Node("Help Panel", anchor);
		SetActiveRecursive help = Button<SetActiveRecursive>("Help", top);
		help.MakeActive = true;
		help.Target = helpPanel;
		SetActiveRecursive closeHelp = Button<SetActiveRecursive>("Close Help", helpPanel);
		closeHelp.Target = helpPanel;
		closeHelp._isHelpClose = true;
		closeHelp._sound = closeHelp.gameObject.AddComponent<AudioSource>();
		closeHelp._sound.clip = new AudioClip() { length = 1f };
		// Hidden at first: Help shows it, and Close Help, with its one-second clip, hides it.
		helpPanel.SetActiveRecursively(false);
		MainMenuButton menu = Button<MainMenuButton>("Main Menu", top);
		menu._spinner = Sprite("Spinner", anchor, "spinner", 64f, 64f).gameObject;
		menu._spinner.SetActiveRecursively(false);
		// The scene's button message: the help button plays the sound manager's sound
		SoundManager sound = Node("Sound Manager", root).AddComponent<SoundManager>();
		sound.gameObject.AddComponent<AudioSource>().clip = new AudioClip() { length = 1f };
		// Get reuses the listener or adds one, so Help both shows its panel and plays the sound.
		UIEventListener.Get(help.gameObject).onClick += go => sound.PlaySound();

		// The scroll grid: the panel with the button, texture and paint grids, its arrows and buttons
		GameObject scroll = Node("Scroll Grid", anchor, 0f, -10f);
		GameObject panelObject = Node("Panel", scroll, -417f, 0f);
		UIPanel panel = panelObject.AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		// A clip window 964 wide and 100 high, centred 417 to the right of the panel, which sits
		// at -417; the window is therefore centred on the Scroll Grid.
		panel.clipRange = new Vector4(417f, 0f, 964f, 100f);
		UIDraggablePanelWithThresholds draggable = panelObject.AddComponent<UIDraggablePanelWithThresholds>();
		// A 30-unit threshold on x and none on y.
		draggable.thresholds = new Vector2(30f, 0f);
		panelObject.AddComponent<ScrollView>();
		// One prefab serves the button grid and the texture grid.
		GameObject buttonPrefab = GridButtonPrefab();

		GameObject textureGrid = Node("Texture Grid", panelObject);
		// Cells 140 apart hold the 130-wide button sprites.
		textureGrid.AddComponent<UIGrid>().cellWidth = 140f;
		TextureGridBuilder textures = textureGrid.AddComponent<TextureGridBuilder>();
		textures._buttonPrefab = buttonPrefab;
		textures._carTextureAtlas = Node("Car Textures", null).AddComponent<UIAtlas>();
		foreach (string sprite in Textures)
			textures._carTextureAtlas.spriteList.AddRange(AtlasSprites(sprite));
		foreach (string sprite in Wraps)
			textures._carTextureAtlas.spriteList.AddRange(AtlasSprites(sprite));
		// Registered so scripts can load the atlas by key.
		Resources.Register("Atlases/Car Textures", textures._carTextureAtlas.gameObject);
		textureGrid.SetActiveRecursively(false);

		GameObject paintGrid = Node("Paint Grid", panelObject);
		ColourGridBuilder paint = paintGrid.AddComponent<ColourGridBuilder>();
		paint._coloursPanel = Node("Colours", paintGrid);
		paint._separation = 60f;
		paint._paintBackground = Sprite("Paint Background", scroll, "paint-bg", 964f, 90f).gameObject;
		// Built with no parent, so this enabled root collider is also listed in "grid" and can be
		// tapped as "Swatch".
		GameObject swatch = Button<SetCarColour>("Swatch", null).gameObject;
		Sprite("Colour", swatch, "swatch", 50f, 50f);
		Sprite("Arrow", swatch, "swatch-arrow", 20f, 10f);
		Resources.Register("Prefabs/Swatch", swatch);
		paint._swatchPrefab = swatch;
		// Enum names map to public "_colour" fields by reflection; a name with no such field makes
		// GetField return null and SetValue throw.
		string[] colours = Enum.GetNames(typeof(ColourGridBuilder.Colours));
		for (int i = 0; i < colours.Length; i++)
			typeof(ColourGridBuilder).GetField("_colour" + colours[i]).SetValue(paint, new Color(Swatches[i * 3], Swatches[i * 3 + 1], Swatches[i * 3 + 2]));
		Button<SetCarColour>("_Done", paintGrid);
		paint._paintBackground.SetActiveRecursively(false);
		paintGrid.SetActiveRecursively(false);

		GameObject buttonGrid = Node("Button Grid", panelObject);
		buttonGrid.AddComponent<UIGrid>().cellWidth = 140f;
		ButtonGridBuilder buttons = buttonGrid.AddComponent<ButtonGridBuilder>();
		buttons._buttonPrefab = buttons._subButtonPrefab = buttonPrefab;
		// Starts as "heading-default". State finds it with GameObject.Find("Heading").
		buttons._heading = Sprite("Heading", anchor, "heading-default", 300f, 40f, 0f, -60f);
		buttons._textureGridBuilder = textures;
		buttons._colourGridBuilder = paint;
		buttons._draggable = textures._draggable = draggable;
		buttons._leftScrollButton = Arrow("Left Arrow", scroll, -490f);
		buttons._rightScrollButton = Arrow("Right Arrow", scroll, 490f);
		Sprite("WhiteTrickRight", scroll, "white-trick", 20f, 70f, 470f, 0f);
		// Done and Clear are stacked at x 540, 50 apart.
		buttons._doneButton = Button<DoneButton>("Done", scroll, 540f, 0f).gameObject;
		Button<ClearButton>("Clear", scroll, 540f, -50f);
		buttons._textureWarning = Node("Texture Warning", anchor).AddComponent<UIPanel>();
		// Hidden until a script shows it.
		buttons._textureWarning.gameObject.SetActiveRecursively(false);

		// The scroll bar that turns the car, and the screen's effects
		UIScrollBar bar = Node("Scroll Bar", anchor, 0f, 100f).AddComponent<UIScrollBar>();
		bar.background = Sprite("Scroll Bar Background", bar.gameObject, "scroll-bg", 800f, 30f);
		// The bar's collider is on its background sprite.
		bar.background.gameObject.AddComponent<BoxCollider>();
		AnimatedSprite swipe = Sprite("Swipe", anchor, "swipe-1", 64f, 64f).gameObject.AddComponent<AnimatedSprite>();
		swipe._frameNames = new[] { "swipe-1", "swipe-2", "swipe-3" };
		Sprite("Fade", anchor, "white", 1f, 1f).gameObject.AddComponent<Fader>();
		FlashingImage flashing = Node("Flashing Hint", anchor).AddComponent<FlashingImage>();
		flashing._flashingImage = Sprite("Hint", flashing.gameObject, "hint", 200f, 50f);
		// The hint starts fully transparent, and its timer starts at 3.
		flashing._flashingImage.alpha = 0f;
		flashing.timer = 3f;
	}

	static UIAtlas.Sprite[] AtlasSprites(string name)
	{
		// Each name gets a 130 by 70 sprite for its button and a 512 by 512 "-hi" sprite.
		return new[] { new UIAtlas.Sprite() { name = name, outer = new Rect(0f, 0f, 130f, 70f) }, new UIAtlas.Sprite() { name = name + "-hi", outer = new Rect(0f, 0f, 512f, 512f) } };
	}
}
