// The host's scenes, built in code as the editor would save them: objects, names, inspector values,
// prefabs and UI event wiring. Art is blank placeholders, named.
using System;
using UnityEngine;
using UnityEngine.UI;
using Type = ShipComponentDefinition.ComponentType;

/// <summary>
/// Each builder runs inside Engine.Flush while its building flag is set, so nothing created here is
/// woken until the whole scene exists. Flush then wakes every root object.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These names are the ones SceneManager.LoadScene receives, and Host.Start loads intro
		// first.
		Engine.RegisterScene("intro", Intro);
		Engine.RegisterScene("main_menu", MainMenuScene);
		Engine.RegisterScene("game", Game);
	}

	static GameObject Obj(string name, Transform parent, Vector3 position, params System.Type[] types)
	{
		GameObject go = new GameObject(name, types);
		// Parenting with worldPositionStays false makes the position local to the parent, or a
		// world position for a root when parent is null.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	static GameObject UI(string name, Transform parent, params System.Type[] types)
	{
		System.Type[] all = new System.Type[types.Length + 1];
		// RectTransform goes first in the type list, so every UI object gets one alongside the
		// requested components. UI objects always sit at local zero.
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		return Obj(name, parent, Vector3.zero, all);
	}

	/// <summary>
	/// An empty asset whose only content is its name, which is what Look prints for sprites and the
	/// cursor.
	/// </summary>
	static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

	static Material Mat(string name, Color color) => new Material { name = name, color = color };

	static GameObject Mesh(string name, Transform parent, Vector3 position, params Material[] materials)
	{
		GameObject go = Obj(name, parent, position, typeof(MeshRenderer));
		// Material order matters: the ship hull gets Hull and then Accent, and Look lists them in
		// that order.
		go.GetComponent<MeshRenderer>().sharedMaterials = materials;
		return go;
	}

	static Text Label(Transform parent, string name = "Text") => UI(name, parent, typeof(Text)).GetComponent<Text>();

	// A button whose click calls target.method(argument); its label is set by the translator.
	static Button Button(string name, Transform parent, UnityEngine.Object target, string method, UnityEngine.Object argument = null, bool tooltip = true)
	{
		GameObject go = UI(name, parent, typeof(Image), typeof(Button));
		// The label child is always named Text, and the translator fills it in.
		Label(go.transform);
		// Passing tooltip false leaves out HoverText, as the Back, Resume and MainMenu buttons do.
		if (tooltip) go.AddComponent<HoverText>();
		Button b = go.GetComponent<Button>();
		b.onClick.AddPersistentListener(target, method, argument);
		return b;
	}

	/// <summary>
	/// The controller only lists clips. The stub Animator plays the first one unless Play names
	/// another.
	/// </summary>
	static RuntimeAnimatorController Controller(string name, params AnimationClip[] clips) => new RuntimeAnimatorController { name = name, animationClips = clips };

	/// <summary>
	/// Event times are seconds into the clip. With 0.02 s frames, an event at 0 fires on the first
	/// tick and one at 1 fires on the 50th.
	/// </summary>
	static AnimationClip Clip(string name, float length, params (float time, string function)[] events) => new AnimationClip
	{
		name = name, length = length,
		events = Array.ConvertAll(events, e => new AnimationEvent { time = e.time, functionName = e.function })
	};

	static void ToolTipAndTranslator(Transform canvas)
	{
		GameObject tip = UI("ToolTipPanel", canvas, typeof(Image), typeof(HoverText));
		Label(tip.transform);
		// The Translator is a root object, not a canvas child, and en-US is its only language.
		new GameObject("Translator", typeof(Translator)).GetComponent<Translator>().languages = new[] { "en-US" };
	}

	static Transform Canvas(params System.Type[] types)
	{
		GameObject canvas = UI("Canvas", null, types);
		// The canvas and its scaler both use 1280x720, while Engine.Reset starts the screen at
		// 1024x768.
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
		return canvas.transform;
	}

	static void Intro()
	{
		// The intro scene has no camera or canvas, only the splash behaviour and the settings
		// holder.
		Intro intro = new GameObject("Intro", typeof(Intro)).GetComponent<Intro>();
		intro.IntroTexture = Art<Texture>("intro_splash");
		intro.fadeSpeed = 0.6f;
		Settings settings = new GameObject("Settings", typeof(Settings)).GetComponent<Settings>();
		// Quality 3 and 1280x720 differ from the quality 0 and 1024x768 that Engine.Reset sets,
		// and Look's header line shows the current values.
		settings.qualityLevel = 3;
		settings.resolution = new Vector2(1280, 720);
	}

	// The catalogue: component and ship type definitions with their prefabs, the explosion and the
	// shield animations.
	static ShipTypes Catalogue()
	{
		// ShipComponents and ShipTypes sit on one root object. Flush destroys every root object
		// that is not kept when a scene loads, so the menu and game scenes each build their own
		// catalogue.
		GameObject catalogue = new GameObject("Catalogue", typeof(ShipComponents), typeof(ShipTypes));
		// The laser turret has no projectile, reload or damage values. Instead, Ship gives laser
		// turrets a LaserTurretScript and a ParticleSystem.
		catalogue.GetComponent<ShipComponents>().shipComponents = new[]
		{
			new ShipComponentDefinition { type = Type.PLASMA_TURRET, name = "Plasma turret", img = Art<Sprite>("icon_plasma"), energy_usage = 10, reload_delay = 1, speedMultiplier = 150, lifetime = 2, damage_against_shields = 40, damage_against_hull = 30, weapon_projectile = Projectile("PlasmaShot", false) },
			new ShipComponentDefinition { type = Type.MISSLE_TURRET, name = "Missile turret", img = Art<Sprite>("icon_missile"), energy_usage = 20, reload_delay = 3, speedMultiplier = 100, lifetime = 4, damage_against_shields = 20, damage_against_hull = 80, weapon_projectile = Projectile("Missile", true) },
			new ShipComponentDefinition { type = Type.LASER_TURRET, name = "Laser turret", img = Art<Sprite>("icon_laser"), energy_usage = 0 },
		};
		ShipTypes types = catalogue.GetComponent<ShipTypes>();
		// The explosion prefab is a single orange mesh.
		types.explosionPrefab = Engine.MakePrefab(Mesh("Explosion", null, Vector3.zero, Mat("Explosion", new Color(1, 0.5f, 0))));
		// Shield fade-in calls ShowShieldObject at its start and ReinitializeSystems after one
		// second (50 frames). Fade-out calls HideShieldObject at one second.
		types.animator = Controller("Shield",
			Clip("ShieldFadeIn", 1, (0, "ShowShieldObject"), (1, "ReinitializeSystems")),
			Clip("ShieldFadeOut", 1, (1, "HideShieldObject")));
		// Order matters: Game takes the cruiser, hunter and frigate prefabs by index 0, 1 and 2.
		types.ship_types = new[]
		{
			new ShipTypeDefinition { ShipName = "Cruiser", type = ShipTypeDefinition.Type.USS_Enterprise, isCommandShip = true, unitIcon = Art<Sprite>("icon_cruiser"), previewScale = 100,
				shipPrefab = Ship("Cruiser", ShipTypeDefinition.Type.USS_Enterprise, true, false, 20, 2000, Type.PLASMA_TURRET, Type.MISSLE_TURRET, Type.LASER_TURRET) },
			new ShipTypeDefinition { ShipName = "Hunter", type = ShipTypeDefinition.Type.Hunter, unitIcon = Art<Sprite>("icon_hunter"), explosionScale = new Vector3(5, 5, 5),
				shipPrefab = Ship("Hunter", ShipTypeDefinition.Type.Hunter, false, true, 40, 300, Type.PLASMA_TURRET) },
			new ShipTypeDefinition { ShipName = "Frigate", type = ShipTypeDefinition.Type.Apollo, isCommandShip = true, unitIcon = Art<Sprite>("icon_frigate"), previewScale = 150,
				shipPrefab = Ship("Frigate", ShipTypeDefinition.Type.Apollo, true, false, 30, 1000, Type.PLASMA_TURRET, Type.LASER_TURRET) },
		};
		return types;
	}

	static GameObject Projectile(string name, bool homing)
	{
		// Missiles home (followTarget true) while plasma shots do not. Both use a 1x1x3 collider
		// that is long along local Z.
		GameObject shot = Mesh(name, null, Vector3.zero, Mat(name, new Color(0.3f, 1, 0.3f)));
		shot.AddComponent<BoxCollider>().size = new Vector3(1, 1, 3);
		shot.AddComponent<Projectile>().followTarget = homing;
		return Engine.MakePrefab(shot);
	}

	// A ship as the scripts read it: collider, controller, Hull with an Accent material, selection
	// indicator, shield, turrets and a hidden name plate. It advances along its local -Z.
	static GameObject Ship(string name, ShipTypeDefinition.Type type, bool shields, bool hunter, float speed, float health, params Type[] turrets)
	{
		GameObject ship = new GameObject(name, typeof(BoxCollider), typeof(ShipController));
		// Hunters are 8 long and the others 20. The collider is length/2 wide, 6 high and length
		// long, so 4x6x8 or 10x6x20, and the hull mesh is scaled to the same proportions with a
		// height of 4.
		float length = hunter ? 8 : 20;
		ship.GetComponent<BoxCollider>().size = new Vector3(length / 2, 6, length);
		ShipController sc = ship.GetComponent<ShipController>();
		sc.ship_type = type;
		sc.hasShields = shields;
		sc.isHunter = hunter;
		// Current speed and health start at their maxima.
		sc.max_speed = sc.max_speed_temp = speed;
		sc.max_health = sc.health = health;
		sc.healthBarOffset = 8;
		Mesh("Hull", ship.transform, Vector3.zero, Mat("Hull", new Color(0.5f, 0.5f, 0.5f)), Mat("Accent", Color.white)).transform.localScale = new Vector3(length / 2, 4, length);
		// The selection indicator and the name plate start hidden, and the shield is visible only
		// on ships that have shields.
		Mesh("SelectionIndicator", ship.transform, Vector3.zero, Mat("Selection", new Color(0, 1, 0))).SetActive(false);
		Mesh("Shield", ship.transform, Vector3.zero, Mat("Shield", new Color(0.3f, 0.6f, 1, 0.3f))).SetActive(shields);
		Obj("Name", ship.transform, new Vector3(0, 6, 0), typeof(TextMesh)).SetActive(false);
		for (int i = 0; i < turrets.Length; i++)
		{
			// Turrets are named TYPE_INDEX, as in PLASMA_TURRET_0, and lined up along Z at i * 2 -
			// length / 4. The Cruiser's three sit at -5, -3 and -1, each turned 90 degrees about
			// Y.
			GameObject turret = Obj(turrets[i] + "_" + i, ship.transform, new Vector3(0, 2, i * 2 - length / 4), typeof(ShipComponent));
			turret.GetComponent<ShipComponent>().type = turrets[i];
			turret.transform.localRotation = Quaternion.Euler(0, 90, 0);
			if (turrets[i] == Type.LASER_TURRET) turret.AddComponent<LaserTurretScript>().gameObject.AddComponent<ParticleSystem>().range = 100;
		}
		// As a prefab the ship root is never woken, because Engine.Wake returns early for assets.
		return Engine.MakePrefab(ship);
	}

	static void MainMenuScene()
	{
		new GameObject("SaveGame", typeof(SaveGame));
		Catalogue();
		MainMenu menu = new GameObject("MenuController", typeof(MainMenu)).GetComponent<MainMenu>();
		// The menu camera sits at z -30, and its mover starts on the main menu's mount.
		GameObject camera = Obj("Main Camera", null, new Vector3(0, 0, -30), typeof(Camera), typeof(CameraMover));
		CameraMover mover = camera.GetComponent<CameraMover>();
		mover.moveSpeed = mover.rotateSpeed = 5;
		Transform canvas = Canvas();
		Transform menus = UI("Menus", canvas).transform;
		mover.menuParent = menus;

		Transform main = UI("MainMenu", menus).transform;
		// Each menu has a Mount child. The main one is 10 in front of its menu; the new-game one
		// is offset 60 on X and turned 20 degrees about Y.
		Transform mainMount = Obj("Mount", main, new Vector3(0, 0, -10)).transform;
		mover.currentMount = mainMount;
		Label(main, "Title");
		Transform newGame = UI("NewGameMenu", menus).transform;
		Transform newGameMount = Obj("Mount", newGame, new Vector3(60, 0, -10)).transform;
		newGameMount.localRotation = Quaternion.Euler(0, 20, 0);
		// NewGame passes the new-game mount as setMount's argument, and Back passes the main
		// mount.
		Button("NewGame", main, mover, "setMount", newGameMount);
		Button("Exit", main, menu, "ExitGame");

		Button("Back", newGame, mover, "setMount", mainMount, false);
		Button("Previous", newGame, menu, "PreviousShip");
		Button("Next", newGame, menu, "NextShip");
		Transform colors = UI("Colors", newGame).transform;
		// Each colour box gets two listeners, added in this order: SetFleetColor with the box's
		// own Image, then UpdateShip.
		foreach ((string name, Color color) in new[] { ("White", Color.white), ("Red", new Color(1, 0, 0)), ("Green", new Color(0, 1, 0)), ("Blue", new Color(0, 0, 1)) })
		{
			GameObject box = UI(name, colors, typeof(Image), typeof(Button));
			Image image = box.GetComponent<Image>();
			image.color = color;
			box.GetComponent<Button>().onClick.AddPersistentListener(menu, "SetFleetColor", image);
			box.GetComponent<Button>().onClick.AddPersistentListener(menu, "UpdateShip");
		}
		Toggle friendlyFire = UI("FriendlyFire", newGame, typeof(Toggle), typeof(HoverText)).GetComponent<Toggle>();
		// Friendly fire starts on, and the toggle passes itself to SetFriendlyFire.
		friendlyFire.isOn = true;
		friendlyFire.onValueChanged.AddPersistentListener(menu, "SetFriendlyFire", friendlyFire);
		Label(friendlyFire.transform);
		// Each name panel holds a label and an InputField whose placeholder is a Text named
		// Placeholder. The host's input command finds such an object and sets the InputField below
		// it.
		foreach (string panel in new[] { "FleetNamePanel", "ShipNamePanel" })
		{
			Transform p = UI(panel, newGame).transform;
			Label(p);
			InputField field = UI("InputField", p, typeof(InputField)).GetComponent<InputField>();
			field.placeholder = Label(field.transform, "Placeholder");
		}
		menu.newGameShipPreview = UI("ShipIcon", newGame, typeof(Image)).GetComponent<Image>();
		menu.newGameShipPreviewText = Label(newGame, "ShipType");
		// The preview parent is a root scene object at (70, 0, 20), outside the canvas.
		menu.shipPreviewParent = Obj("ShipPreview", null, new Vector3(70, 0, 20)).transform;
		Button("Start", newGame, menu, "StartNewGame");
		ToolTipAndTranslator(canvas);
	}

	static void Game()
	{
		new GameObject("SaveGame", typeof(SaveGame));
		ShipTypes types = Catalogue();
		new GameObject("MapLoader", typeof(MapLoader));
		// Ships, Bullets and Markers are empty root containers. Only Ships and Markers are handed
		// on here.
		Transform ships = new GameObject("Ships").transform;
		new GameObject("Bullets");
		Transform markers = new GameObject("Markers").transform;
		// The ground is a flat box on layer 8, 4000 units square and centred at y -1, so its top
		// is at -0.5.
		GameObject ground = Obj("Ground", null, new Vector3(0, -1, 0), typeof(BoxCollider));
		ground.layer = 8;
		ground.GetComponent<BoxCollider>().size = new Vector3(4000, 1, 4000);

		// These indices follow the order of Catalogue's ship_types.
		GameObject cruiser = types.ship_types[0].shipPrefab, hunter = types.ship_types[1].shipPrefab, frigate = types.ship_types[2].shipPrefab;
		// Team 1 gets two hunters near the origin. Team 2 gets the Raider with the default AI
		// behaviour and the Guard frigate set to DEFENSIVE.
		PlaceShip(hunter, ships, "Hunter 1", new Vector3(60, 0, 30), ShipController.TEAM.TEAM1);
		PlaceShip(hunter, ships, "Hunter 2", new Vector3(90, 0, 30), ShipController.TEAM.TEAM1);
		PlaceShip(hunter, ships, "Raider", new Vector3(220, 0, 100), ShipController.TEAM.TEAM2).AddComponent<AI>();
		PlaceShip(frigate, ships, "Guard", new Vector3(80, 0, 0), ShipController.TEAM.TEAM2).AddComponent<AI>().AIBehaviour = AI.Behaviour.DEFENSIVE;

		// The asteroid is built in the scene and then made a prefab. Because the scene is still
		// building, it is not woken before MakePrefab marks it.
		GameObject asteroid = Mesh("Asteroid", null, Vector3.zero, Mat("Rock", new Color(0.4f, 0.35f, 0.3f)));
		asteroid.transform.localScale = new Vector3(8, 8, 8);
		asteroid.AddComponent<BoxCollider>();
		asteroid.AddComponent<Rigidbody>().useGravity = false;
		asteroid.AddComponent<Asteroid>();
		AsteroidenFeld field = Obj("AsteroidField", null, new Vector3(-250, 0, 150), typeof(AsteroidenFeld)).GetComponent<AsteroidenFeld>();
		field.asteroids = new[] { Engine.MakePrefab(asteroid) };
		field.min_asteroid_amount = 10;
		field.max_asteroid_amount = 20;
		// A distant planet with AutoRotate at speed 10.
		Mesh("Planet", null, new Vector3(400, -100, 400), Mat("Planet", new Color(0.2f, 0.4f, 0.8f))).AddComponent<AutoRotate>().speed = 10;

		// The rig sits 300 up, and its only camera is pitched 80 degrees down with a reach of
		// 5000. The engine's mouse-over raycast uses farClipPlane as its length.
		GameObject rig = Obj("CameraRig", null, new Vector3(0, 300, -50), typeof(CameraController));
		CameraController cc = rig.GetComponent<CameraController>();
		cc.CheatCruiser = cruiser;
		cc.ScrollOnScrenBorder = true;
		cc.ScrollSpeedMultiplier = 1;
		cc.DragSpeedMultiplier = 10;
		cc.ZoomSpeed = 10;
		GameObject cam = Obj("Main Camera", rig.transform, Vector3.zero, typeof(Camera));
		cam.transform.localRotation = Quaternion.Euler(80, 0, 0);
		cam.GetComponent<Camera>().farClipPlane = 5000;

		// GUIController goes on the canvas itself, and its Canvas field is the canvas's own
		// RectTransform.
		Transform canvas = Canvas(typeof(GUIController));
		GUIController gui = canvas.GetComponent<GUIController>();
		gui.Canvas = canvas.GetComponent<RectTransform>();
		gui.shipdata_display_pane = UI("SystemDisplayPane", canvas).transform;
		gui.shipHealthDisplayPaneHover = UI("HealthBarPane", canvas).transform;
		gui.DragBox = UI("DragBox", canvas, typeof(Image)).GetComponent<RectTransform>();
		// The drag box starts hidden.
		gui.DragBox.gameObject.SetActive(false);
		gui.unitPanel = UI("UnitPanel", canvas).transform;
		gui.ShipImage = UI("ShipImage", canvas, typeof(Image)).GetComponent<Image>();
		gui.ShipName = Label(canvas, "ShipName");
		gui.MarkerParent = markers;
		// Cursor textures in order: default, hover, attack.
		gui.cursors = new[] { Art<Texture2D>("cursor_default"), Art<Texture2D>("cursor_hover"), Art<Texture2D>("cursor_attack") };

		// The system icon is built with no parent and becomes a prefab.
		GameObject icon = UI("SystemIcon", null, typeof(Image), typeof(ShipSystemDisplay));
		gui.systemDisplayPrefab = Engine.MakePrefab(icon);
		gui.healthBarPrefab = HealthBarPrefab();
		// One fade controller serves both marker prefabs. Its only clip calls DestroySelf at 1 s,
		// which is 50 frames after the animator starts, since the stub Animator plays the first
		// clip when none is named.
		RuntimeAnimatorController fade = Controller("Marker", Clip("MarkerFade", 1, (1, "DestroySelf")));
		gui.navMarkerPrefab = Marker("NavMarker", new Color(0, 1, 0), fade);
		gui.attackMarkerPrefab = Marker("AttackMarker", new Color(1, 0, 0), fade);
		gui.unitSelectionItem = UnitItemPrefab();

		// The pause menu starts hidden, and its buttons have no tooltips.
		Transform pause = UI("PauseMenu", canvas, typeof(Image)).transform;
		Label(pause, "Title");
		Button("Resume", pause, gui, "TogglePauseMenu", null, false);
		Button("MainMenu", pause, gui, "BackToMainMenu", null, false);
		pause.gameObject.SetActive(false);
		gui.pauseMenu = pause;
		Button("CeaseFire", canvas, gui, "CeaseFireWithSelection");
		GameObject toggle = UI("PanelToggle", canvas, typeof(Image), typeof(Button), typeof(GUIToggle), typeof(HoverText));
		Label(toggle.transform);
		// The toggle starts shown and controls only the unit panel.
		toggle.GetComponent<GUIToggle>().show = true;
		toggle.GetComponent<GUIToggle>().elements = new[] { gui.unitPanel.gameObject };
		ToolTipAndTranslator(canvas);
	}

	static GameObject PlaceShip(GameObject prefab, Transform ships, string name, Vector3 position, ShipController.TEAM team)
	{
		// The clone is parented to Ships, renamed, and given its team on its ShipController.
		GameObject ship = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity, ships);
		ship.name = name;
		ship.GetComponent<ShipController>().team_membership = team;
		return ship;
	}

	static GameObject Marker(string name, Color color, RuntimeAnimatorController fade)
	{
		// A marker is a coloured mesh carrying NavMarker and the fade animator.
		GameObject marker = Mesh(name, null, Vector3.zero, Mat(name, color));
		marker.AddComponent<NavMarker>();
		marker.AddComponent<Animator>().runtimeAnimatorController = fade;
		return Engine.MakePrefab(marker);
	}

	static GameObject HealthBarPrefab()
	{
		GameObject bar = UI("HealthBar", null, typeof(HealthBar));
		HealthBar hb = bar.GetComponent<HealthBar>();
		Image Fill(string name, Color color)
		{
			// Each bar is a named Image with a child Image named Fill that gets the colour, so
			// paths read as HealthBar/Health/Fill.
			Image fill = UI("Fill", UI(name, bar.transform, typeof(Image)).transform, typeof(Image)).GetComponent<Image>();
			fill.color = color;
			return fill;
		}
		hb.healthBar = Fill("Health", new Color(0, 1, 0));
		hb.shieldBar = Fill("Shield", new Color(0, 0.5f, 1));
		hb.energyBar = Fill("Energy", new Color(1, 1, 0));
		return Engine.MakePrefab(bar);
	}

	// The unit panel's item: a button that selects all of its type, the option boxes and the
	// restart pane.
	static GameObject UnitItemPrefab()
	{
		GameObject item = UI("UnitItem", null, typeof(SelectionItem));
		// This SelectionItem is the target of every button inside the item.
		SelectionItem si = item.GetComponent<SelectionItem>();
		Transform button = Button("Button", item.transform, si, "SelectAllOfMyType").transform;
		si.displayImage = UI("Icon", button, typeof(Image)).GetComponent<Image>();
		si.counter = Label(button, "Count");
		Transform status = UI("StatusPane", button).transform;
		Transform grid = UI("Grid", status).transform;
		foreach (string option in new[] { "EnableShieldRecharge", "EnableMissles", "EnableLaserTurrets", "EnablePlasmaTurrets" })
		{
			Transform row = UI(option, grid).transform;
			Label(row);
			// Each option box passes its own GUIChangeBox to ToggleShipOption and uses green for
			// enabled and red for disabled.
			GameObject box = UI("Box", row, typeof(Image), typeof(GUIChangeBox), typeof(Button));
			GUIChangeBox change = box.GetComponent<GUIChangeBox>();
			change.enabledColor = new Color(0, 1, 0);
			change.disabledColor = new Color(1, 0, 0);
			box.GetComponent<Button>().onClick.AddPersistentListener(si, "ToggleShipOption", change);
		}
		// The restart pane starts hidden.
		Button("RestartPane", status, si, "RestartSystems").gameObject.SetActive(false);
		return Engine.MakePrefab(item);
	}
}
