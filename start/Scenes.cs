// The scenes that the engine would load, built in code as their scene files would hold them: the
// loading scene, the main menu and the race. Missing art is blank: sprites carry only their names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every scene in code as objects and components, then fills each component's serialized
/// fields by reflection. A misspelled field name in Set throws instead of leaving the field empty.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The numbers 1 and 2 must stay equal to ScenesId.MainMenu and ScenesId.Game. The popups and
	/// the loading scene open scenes by those values through LoadSceneManager.SceneId.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene((int)ScenesId.LoadScene, "LoadScene", LoadScene);
		EngineHost.RegisterScene(1, "MainMenu", MainMenu);
		EngineHost.RegisterScene(2, "Game", Race);
	}

	#region building blocks

	/// <summary>
	/// With a null parent the object is a root of the scene. The position is local and z is always
	/// 0.
	/// </summary>
	static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
	{
		return Node(name, parent, x, y).AddComponent<T>();
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The text mesh keeps up to 512 characters. When a key is given, a LocalizationText carrying
	/// that key is added beside it.
	/// </summary>
	static tk2dTextMesh Text(string name, Transform parent, string text = "", string key = null)
	{
		var mesh = Add<tk2dTextMesh>(name, parent);
		mesh.maxChars = 512;
		mesh.text = text;
		if (key != null)
			mesh.gameObject.AddComponent<LocalizationText>().keyForLocalization = key;
		return mesh;
	}

	/// <summary>
	/// Without a sprite name, the sprite takes the object's own name.
	/// </summary>
	static tk2dSprite Sprite(string name, Transform parent, string sprite = null)
	{
		var result = Add<tk2dSprite>(name, parent);
		result.SetSprite(sprite ?? name);
		return result;
	}

	static tk2dUIItem Button(string name, Transform parent, float x = 0f, float y = 0f)
	{
		return Add<tk2dUIItem>(name, parent, x, y);
	}

	/// <summary>
	/// The toggle gets two child objects, "on" and "off", as its two state objects. Callers hang
	/// sprites or buttons under them.
	/// </summary>
	static tk2dUIToggleButton Toggle(string name, Transform parent)
	{
		var item = Button(name, parent);
		var toggle = item.gameObject.AddComponent<tk2dUIToggleButton>();
		toggle.onStateGO = Node("on", item.transform);
		toggle.offStateGO = Node("off", item.transform);
		return toggle;
	}

	/// <summary>
	/// DeclaredOnly makes each GetField look at one type alone. Field therefore walks the base
	/// types itself, which is how private fields declared in a base, such as btn_back in
	/// BaseBehaviourScript, are found.
	/// </summary>
	static readonly BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>
	/// The field of that name on the type or a base of it; null when there is none.
	/// </summary>
	static FieldInfo Field(Type type, string name)
	{
		// The search stops at the first type that declares the name, so a field in a subclass
		// hides a base field of the same name.
		for (; type != null; type = type.BaseType) {
			var field = type.GetField(name, AllFields);
			if (field != null)
				return field;
		}
		return null;
	}

	/// <summary>
	/// Sets a serialized field as the scene file would.
	/// </summary>
	static T Set<T>(T component, string name, object value) where T : Component
	{
		// SetValue also fails when the value's type does not fit the field, so a wrong kind of
		// object is caught here too.
		var field = Field(component.GetType(), name);
		if (field == null)
			throw new ArgumentException(name);
		field.SetValue(component, value);
		return component;
	}

	/// <summary>
	/// Gives every empty serialized field of a plain UI kind (button, text, sprite, toggle, text input,
	/// progress bar, object, transform, material) a child object named after the field; the fields
	/// named in `without` stay empty, as the scene leaves them.
	/// </summary>
	static T Wire<T>(T component, params string[] without) where T : Component
	{
		// The row counts only the children actually made, and only buttons are placed by it. For
		// example, if an empty text field is filled first (row 0, then row becomes 1), the next
		// empty button sits at y -1.
		int row = 0;
		foreach (var field in Cloner.SerializedFields(component.GetType())) {
			var current = field.GetValue(component);
			// A field is left alone when it is named in without or already holds something. A
			// UnityEngine.Object that compares equal to null through Unity's own == still counts
			// as empty, even though it is not a C# null.
			if (without.Contains(field.Name) || current != null && !(current is UnityEngine.Object && (UnityEngine.Object)current == null))
				continue;
			var parent = component.transform;
			var ft = field.FieldType;
			float y = -row;
			object value = null;
			if (ft == typeof(tk2dUIItem))
				value = Button(field.Name, parent, 0f, y);
			else if (ft == typeof(tk2dTextMesh))
				value = Text(field.Name, parent);
			else if (ft == typeof(tk2dSprite))
				value = Sprite(field.Name, parent);
			else if (ft == typeof(tk2dUIToggleButton))
				value = Toggle(field.Name, parent);
			else if (ft == typeof(tk2dUIProgressBar))
				value = Add<tk2dUIProgressBar>(field.Name, parent);
			else if (ft == typeof(tk2dUITextInput))
				value = TextInput(field.Name, parent);
			else if (ft == typeof(GameObject))
				value = Node(field.Name, parent);
			else if (ft == typeof(Transform))
				value = Node(field.Name, parent).transform;
			else if (ft == typeof(Material))
				value = new Material(field.Name);
			else
				continue;
			// Unknown field kinds leave the loop through continue before this point, so they
			// neither use a row nor get set.
			row++;
			field.SetValue(component, value);
		}
		return component;
	}

	static tk2dUITextInput TextInput(string name, Transform parent)
	{
		var item = Button(name, parent);
		var input = item.gameObject.AddComponent<tk2dUITextInput>();
		input.inputLabel = Text("inputLabel", item.transform);
		return input;
	}

	/// <summary>
	/// The bounds are centred on the object. For example, 6 by 1 gives bMin (-3, -0.5) and bMax (3,
	/// 0.5).
	/// </summary>
	static tk2dUILayout Layout(GameObject go, float width, float height)
	{
		var layout = go.AddComponent<tk2dUILayout>();
		layout.bMin = new Vector3(-width / 2f, -height / 2f, 0f);
		layout.bMax = new Vector3(width / 2f, height / 2f, 0f);
		return layout;
	}

	/// <summary>
	/// The camera sits at local z -10, and every node is built at z 0.
	/// </summary>
	static Camera MainCamera(Transform parent)
	{
		var camera = Add<Camera>("Main Camera", parent);
		camera.orthographicSize = 10f;
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		return camera;
	}

	#endregion

	#region loading scene

	/// <summary>
	/// Clips are made from names only; they carry no audio data. They are handed to
	/// SoundController's BackgroundClip array in this order.
	/// </summary>
	static readonly string[] BackClips = {
		"UI Back", "First Place", "First Place World", "Second Third", "Revelation Louder",
		"Main Menu Fanfare And Theme For Sporting Heroes", "Gameplay 1", "Gameplay 2"
	};

	/// <summary>
	/// The sound object carries two AudioSources: the first becomes the audio field and the second,
	/// holding the Splashes clip, becomes audioSplash.
	/// </summary>
	static void LoadScene()
	{
		MainCamera(null);
		Add<LoadSceneManager>("LoadSceneManager", null);
		var sound = Node("SoundController", null);
		var music = sound.AddComponent<AudioSource>();
		var splash = sound.AddComponent<AudioSource>();
		splash.clip = AudioClip.Create("Splashes");
		var controller = sound.AddComponent<SoundController>();
		Set(controller, "audio", music);
		Set(controller, "audioSplash", splash);
		Set(controller, "BackgroundClip", BackClips.Select(AudioClip.Create).ToArray());
		Set(controller, "SFXClip", new[] { "321", "Splash Entry", "Go Signal" }.Select(AudioClip.Create).ToArray());
	}

	#endregion

	#region main menu

	/// <summary>
	/// Screens start inactive unless active is true, since only the navigation stack shows them.
	/// The title text uses the screen's name both as its text and as its localization key.
	/// </summary>
	static T Screen<T>(string name, Transform parent, bool active = false) where T : BaseBehaviourScript
	{
		var go = Node(name, parent);
		if (!active)
			go.SetActive(false);
		var screen = go.AddComponent<T>();
		// Set reaches btn_back through BaseBehaviourScript, which the constraint on T guarantees.
		Set(screen, "btn_back", Button("btn_back", go.transform, -8f, 6f));
		Text("tm_title", go.transform, name, name);
		return screen;
	}

	/// <summary>
	/// The panel sits at (6, 6) on its screen, and all of its fields are filled by Wire.
	/// </summary>
	static void CoinsPanel(Transform parent)
	{
		Wire(Add<CoinsPanel>("CoinsPanel", parent, 6f, 6f));
	}

	/// <summary>
	/// The main menu is the only active screen and has no ControllerTypes entry. Every other screen
	/// goes into the screens dictionary, which at the end becomes the archive's array.
	/// </summary>
	static void MainMenu()
	{
		MainCamera(null);
		var ui = Node("UI", null).transform;
		var archive = Add<ControllersArchive>("ControllersArchive", null);
		var screens = new Dictionary<ControllerTypes, UIViewController>();

		var menu = Screen<MainMenuController>("MainMenu", ui, true);
		float row = 0f;
		// The post-decrement stacks the five buttons at y 0, -1, -2, -3 and -4.
		foreach (var name in new[] { "btn_swim", "btn_howToPlay", "btn_settings", "btn_removeAds", "btn_moreApps" })
			Set(menu, name, Button(name, menu.transform, 0f, row--));
		Set(menu, "btn_about", Button("btn_about", menu.transform, -4f, -4f));
		Set(menu, "btn_gameCenter", Button("btn_gameCenter", menu.transform, 4f, -4f));
		// Wire comes after the explicit Sets, so it fills only the fields still empty.
		Wire(menu);

		var about = Screen<AboutController>("About", ui);
		screens[ControllerTypes.About] = Wire(about);

		var howToPlay = Screen<HowToPlayController>("HowToPlay", ui);
		var pages = Add<tk2dUIToggleButtonGroup>("tgl_holders", howToPlay.transform);
		// Five page toggles, page_1 to page_5, form the group that switches the pages.
		var pageToggles = Enumerable.Range(1, 5).Select(i => Toggle("page_" + i, pages.transform)).ToArray();
		pages.AddNewToggleButtons(pageToggles);
		Set(howToPlay, "tgl_holders", pages);
		Set(howToPlay, "spr_content", Sprite("spr_content", howToPlay.transform, "how_to_play_01"));
		// How To Play has no text of About's: its page sprites say it all.
		screens[ControllerTypes.HowToPlay] = Wire(howToPlay, "tm_text");

		var settings = Screen<SettingsController>("Settings", ui);
		Text("tm_music", settings.transform, "Music", "Music");
		Text("tm_sound", settings.transform, "Sound", "Sound");
		// The fields are btn_music, btn_sound and btn_ipod. Each toggle's on and off children show
		// name_on and name_off, for example music_on.
		foreach (var name in new[] { "music", "sound", "ipod" }) {
			var toggle = Toggle("btn_" + name, settings.transform);
			toggle.onStateGO.AddComponent<tk2dSprite>().SetSprite(name + "_on");
			toggle.offStateGO.AddComponent<tk2dSprite>().SetSprite(name + "_off");
			Set(settings, "btn_" + name, toggle);
		}
		screens[ControllerTypes.Settings] = Wire(settings);

		screens[ControllerTypes.GamePlayMode] = Wire(Screen<GamePlayModeController>("GamePlayMode", ui));
		var practice = Screen<SelectPracticeModeController>("PracticeMode", ui);
		screens[ControllerTypes.PracticeMode] = Wire(practice);

		screens[ControllerTypes.ChampionShipMode] = Championship<ChampionShipModeController>("ChampionShipMode", ui);
		screens[ControllerTypes.WorldFinalMode] = Championship<WorldFinalController>("WorldFinalMode", ui);

		var shop = Screen<UpgradeShopController>("UpgradeShop", ui);
		// The holders follow UpgradeItems order (Goggles, Cap, Suits), since the loop index type
		// is cast to UpgradeItems below.
		var equip = new[] { "goggles", "cap", "suit" }.Select(item => Node(item, shop.transform)).ToArray();
		for (int type = 0; type < equip.Length; type++) {
			for (int level = 1; level <= 3; level++) {
				// The level's holder shows the owned or the buyable button, each a toggle of its own.
				var name = equip[type].name + "_" + level;
				// Each level's holder toggles between two child toggles that share its name.
				var holder = Add<tk2dUIToggleButton>(name, equip[type].transform);
				holder.onStateGO = Toggle(name, holder.transform).gameObject;
				holder.offStateGO = Toggle(name, holder.transform).gameObject;
				// Level 1 gets no price or SKU; only levels 2 and 3 can be bought here.
				if (level > 1) {
					var price = Add<StorePriceCheker>("price", holder.transform);
					Set(price, "tm_price", Text("tm_price", price.transform, UpgradeShopSettings.GetItem((UpgradeItems)type, level).costStr));
					// Each item takes two SKUs starting at 4. Goggles levels 2 and 3 give 2 + 2 +
					// 0 = 4 and 5, the cap 6 and 7, and suits 8 and 9, which keeps them clear of
					// the coin packs' 0 to 3.
					Set(price, "SKU", (InAppsManager.SKU)(type * 2 + level + 2));
				}
			}
		}
		Set(shop, "equip", equip);
		Set(shop, "group", Add<tk2dUIToggleButtonGroup>("group", shop.transform));
		screens[ControllerTypes.UpgradeShop] = Wire(shop);
		CoinsPanel(shop.transform);

		var coins = Screen<MoreCoinsController>("MoreCoins", ui);
		var packs = new List<tk2dUIItem>();
		int index = 0;
		// Pack i is placed at y -i and gets SKU i, because index is read for the position before
		// the post-increment on the SKU line.
		foreach (var pack in new[] { "coins_pack500", "coins_pack1500", "coins_pack3500", "coins_pack7500" }) {
			var button = Button("btn_" + pack, coins.transform, 0f, -index);
			var price = Add<StorePriceCheker>("price", button.transform);
			Set(price, "tm_price", Text("tm_price", price.transform, "BUY", "Buy"));
			Set(price, "SKU", (InAppsManager.SKU)index++);
			packs.Add(button);
		}
		Set(coins, "pack_button", packs.ToArray());
		CoinsPanel(coins.transform);
		screens[ControllerTypes.MoreCoins] = Wire(coins);

		screens[ControllerTypes.MultiplayerMode] = Wire(Screen<MultiplayerModeController>("MultiplayerMode", ui));

		var room = Screen<MultiplayerClientServerController>("MultiplayerCreateSearch", ui);
		// The four panels fill the content array in this order: search, server, client, lost. The
		// texts hung on them are not set into any field.
		var panels = new[] { "search", "server", "client", "lost" }.Select(panel => Node(panel, room.transform)).ToArray();
		Set(room, "content", panels);
		Text("tm_search", panels[0].transform, "Searching for a race...");
		Set(room, "btn_cancel", Button("btn_cancel", panels[0].transform));
		Text("tm_client", panels[2].transform, "Joined: waiting for the host to start");
		Text("tm_lost", panels[3].transform, "Connection lost");
		var raceInfo = Button("btn_raceInfo", panels[1].transform);
		Text("tm_style", raceInfo.transform);
		Text("tm_laps", raceInfo.transform);
		Set(room, "btn_raceInfo", raceInfo);
		Set(room, "btn_swim", Button("btn_swim", panels[1].transform));
		// There are three name texts, one for the host and one for each of the two clients that
		// NetworkManager's MaxClients admits.
		Set(room, "tm_names", Enumerable.Range(1, 3).Select(i => Text("tm_name" + i, panels[1].transform)).ToArray());
		Set(room, "btn_exit", Button("btn_exit", panels[3].transform));
		screens[ControllerTypes.MultiplayerCreateSearch] = Wire(room);

		var races = Screen<MultiplayerRaceInfoController>("MultiplayerRaceInfo", ui);
		var info = Button("btn_info", races.transform);
		Layout(info.gameObject, 6f, 1f);
		Text("tm_race", info.transform);
		Set(races, "btn_info", new[] { info });
		screens[ControllerTypes.MultiplayerRaceInfoController] = Wire(races);

		// The array follows ControllerTypes order. Every enum value needs an entry in screens, or
		// the lookup throws KeyNotFoundException while the scene is being built.
		Set(archive, "controllers", Enum.GetValues(typeof(ControllerTypes)).Cast<ControllerTypes>().Select(t => screens[t]).ToArray());
		foreach (var type in new[] { ControllerTypes.About, ControllerTypes.HowToPlay, ControllerTypes.Settings, ControllerTypes.WorldFinalMode })
			EngineHost.MakePrefab(screens[type].gameObject);
	}

	/// <summary>
	/// One builder serves both championship screens, so WorldFinalController must derive from
	/// ChampionShipModeController. It builds a single stage template with a 3 by 3 layout, turns it
	/// into a prefab and stores it in the screen's prefab field.
	/// </summary>
	static T Championship<T>(string name, Transform parent) where T : ChampionShipModeController
	{
		var screen = Screen<T>(name, parent);
		var stage = Node("stage", screen.transform);
		Layout(stage, 3f, 3f);
		var item = stage.AddComponent<StageItem>();
		// The label first, so that `screen` lists each stage's name before its button and stars.
		Set(item, "tm_stage", Text("tm_stage", stage.transform));
		Set(item, "buttons", new[] { Button("btn_open", stage.transform), Button("btn_complete", stage.transform) });
		var stars = Node("stars", stage.transform).transform;
		Set(item, "stars", Enumerable.Range(1, 3).Select(i => {
			var star = Add<tk2dUIToggleButton>("star" + i, stars);
			star.onStateGO = Sprite("on", star.transform, "star_on").gameObject;
			star.offStateGO = Sprite("off", star.transform, "star_off").gameObject;
			return star;
		}).ToArray());
		// The world-final mark starts hidden.
		Set(item, "WorldFinal", Hidden(Sprite("WorldFinal", stage.transform, "world_final").gameObject));
		Wire(item);
		EngineHost.MakePrefab(stage);
		Set(screen, "prefab", item);
		CoinsPanel(screen.transform);
		return Wire(screen);
	}

	#endregion

	#region race

	/// <summary>
	/// Every clip that Swimmer plays, named "{animation}_{layer}".
	/// </summary>
	static readonly string[] Animations = {
		"start1", "start2", "underwater", "backstroke_underwater", "underwater_breaststroke",
		"backstroke", "breaststroke", "butterfly", "freestyle", "turn1", "turn2", "turn3", "turn4", "finish"
	};

	/// <summary>
	/// There are 17 layers: body and splashes, plus cup, goggles and suit for each of levels 0 to
	/// 4. With 14 animations this gives 238 collections on one holder, each with 12 frames named
	/// like freestyle_body_00 to freestyle_body_11.
	/// </summary>
	static tk2dSpriteCollectionData[] SpriteCollections(GameObject holder)
	{
		var layers = new List<string> { "body", "splashes" };
		for (int level = 0; level <= 4; level++)
			layers.AddRange(new[] { "cup" + level, "goggles" + level, "suit" + level });
		var result = new List<tk2dSpriteCollectionData>();
		foreach (var animation in Animations) {
			foreach (var layer in layers) {
				var collection = holder.AddComponent<tk2dSpriteCollectionData>();
				collection.spriteCollectionName = animation + "_" + layer;
				collection.spriteDefinitions = Enumerable.Range(0, 12)
					.Select(i => new tk2dSpriteDefinition { name = string.Format("{0}_{1:00}", collection.spriteCollectionName, i) })
					.ToArray();
				result.Add(collection);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// The swimmer starts inactive. Its five layers are sibling sprites under content, each with
	/// its own animator set into the field of the same name.
	/// </summary>
	static T Swimmer<T>(string name, Transform parent, float lane) where T : Swimmer
	{
		var go = Node(name, parent, -11.19076f, lane);
		go.SetActive(false);
		var content = Node("content", go.transform).transform;
		var swimmer = go.AddComponent<T>();
		foreach (var layer in new[] { "animBody", "animSuit", "animCap", "animGoggles", "animSplashes" }) {
			var sprite = Add<tk2dSprite>(layer, content);
			Set(swimmer, layer, sprite.gameObject.AddComponent<tk2dSpriteAnimator>());
		}
		return swimmer;
	}

	/// <summary>
	/// The collider is 20 wide and centred on x, so its inner face lies 10 inside that point.
	/// </summary>
	static void Wall(string name, Transform parent, float x)
	{
		var wall = Node(name, parent, x, 0f);
		wall.AddComponent<BoxCollider>().size = new Vector3(20f, 100f, 20f);
	}

	/// <summary>
	/// The walls at -27.5 and 268 are each 10 beyond the pool bounds. With a half-width of 10,
	/// their inner faces meet the pool's edges exactly: -27.5 + 10 = -17.5 and 268 - 10 = 258.
	/// </summary>
	static void Race()
	{
		var camera = MainCamera(null);
		var tkCamera = camera.gameObject.AddComponent<tk2dCamera>();
		var follow = camera.gameObject.AddComponent<CameraFollowController>();
		var pool = Node("pool", null);
		var poolLayout = pool.AddComponent<tk2dUILayout>();
		poolLayout.bMin = new Vector3(-17.5f, -20f, 0f);
		poolLayout.bMax = new Vector3(258f, 20f, 0f);
		Wall("wall_left", pool.transform, -27.5f);
		Wall("wall_right", pool.transform, 268f);
		Set(follow, "pool", poolLayout);
		Set(follow, "mainCamera", tkCamera);
		var sky = Sprite("sky", null);
		sky.gameObject.AddComponent<Renderer>().material = new Material("sky");
		sky.gameObject.AddComponent<ScrollSky>();

		var generator = Node("SwimmerGenerateAnimation", null).AddComponent<SwimmerGenerateAnimation>();
		Set(generator, "data", SpriteCollections(Node("SpriteCollections", null)));

		var lanes = Node("lanes", pool.transform).transform;
		// The three lanes lie at y 0, -4 and -8, and the camera follows the first swimmer. The
		// multiplayer prefab starts in lane 0.
		var swimmers = Enumerable.Range(0, 3).Select(i => (Swimmer)Swimmer<Swimmer>("swimmer" + i, lanes, -4f * i)).ToList();
		follow.target = swimmers[0].transform;
		var prefab = Swimmer<SwimmerMultiplayer>("SwimmerMultiplayer", lanes, 0f);
		EngineHost.MakePrefab(prefab.gameObject);

		// The UI is a child of the camera, so it moves with the camera as it follows the swimmer.
		var ui = Node("UI", camera.transform).transform;
		var input = Add<InputController>("InputController", ui);
		// freeElements stays an empty node. Only the four stroke panels get hand buttons below.
		foreach (var panel in new[] { "freeElements", "butterflyElements", "breastElements", "backElements", "freestyleElements" })
			Set(input, panel, Node(panel, input.transform));
		StrokeButtons(input.butterflyElements, SwimmingStyle.Butterfly);
		StrokeButtons(input.breastElements, SwimmingStyle.Breaststroke);
		StrokeButtons(input.backElements, SwimmingStyle.Backstroke);
		StrokeButtons(input.freestyleElements, SwimmingStyle.Freestyle);
		Set(input, "btn_drive", Button("btn_drive", input.transform, 0f, -6f));
		var turn = Button("btn_turn", ui);
		// The turn button keeps AnchorPointUI's default anchor, MiddleCenter, and is then wired as
		// a TurnButton.
		turn.gameObject.AddComponent<AnchorPointUI>();
		Set(input, "btn_turn", Wire(turn.gameObject.AddComponent<TurnButton>()));

		var menu = Wire(Add<GameMenuController>("GameMenu", ui, 0f, 8f));
		var timer = Add<Timer>("Timer", ui);
		// The timer starts by showing the "ready" sprite. Its "go" splash stays hidden until the
		// timer shows it.
		Set(timer, "text", Sprite("text", timer.transform, "ready").gameObject);
		Set(timer, "splash", Hidden(Sprite("splash", timer.transform, "go").gameObject));
		Wire(timer);
		var record = Hidden(Node("WorldRecordLine", lanes));
		record.AddComponent<tk2dSprite>().SetSprite("world_record_line");
		var message = Hidden(Text("GameMessage", ui).gameObject);

		var popups = Add<PopUpNavigation>("PopUps", ui);
		var list = new Dictionary<PopUpTypes, PopUpBaseController>();
		// Every PopUpTypes value is filled below. The controllers array is built in enum order at
		// the end and would throw on a missing one.
		list[PopUpTypes.Pause] = Popup<PopUpPause>("Pause", popups.transform);
		// The pause popup's swimmer keeps swimming while time stands still.
		var paused = Add<tk2dSprite>("swimming", list[PopUpTypes.Pause].transform).gameObject.AddComponent<tk2dUISpriteAnimator>();
		paused.Library = generator.animationCollect;
		// Array.FindIndex gives -1 when the generator's library has no freestyle_body clip.
		paused.defaultClipId = Array.FindIndex(paused.Library.clips, clip => clip.name == "freestyle_body");
		paused.playAutomatically = true;
		list[PopUpTypes.Exit] = Popup<PopUpExit>("Exit", popups.transform);
		list[PopUpTypes.Championship] = Popup<PopUpChampionship>("Championship", popups.transform);
		list[PopUpTypes.Win] = Popup<PopUpWin>("Win", popups.transform);
		// The setup runs before Wire, so these hand-built children are kept and are not replaced
		// by generated ones.
		list[PopUpTypes.WinChampionship] = Popup<PopUpWinChampiomShip>("WinChampionship", popups.transform, win => {
			Set(win, "tm_coins", Text("tm_coins", Node("coins", win.transform).transform));
			Set(win, "first", Sprite("first", win.transform, "first_place").gameObject);
			var second = Node("second", win.transform);
			Set(win, "second", second);
			Set(win, "tm_place", Text("tm_place", second.transform));
		});
		// The race popups of a room hold no restart: the waiting popup no button, the others the main menu's.
		list[PopUpTypes.WinMultiplayer] = Popup<PopUpWinMultiplayer>("WinMultiplayer", popups.transform, null, "btn_restart");
		list[PopUpTypes.Waiting] = Popup<WaitingPopUp>("Waiting", popups.transform, null, "btn_restart", "btn_mainMen");
		list[PopUpTypes.LostConnection] = Popup<LoseConnectionPopUp>("LostConnection", popups.transform, null, "btn_restart");
		Set(popups, "controllers", Enum.GetValues(typeof(PopUpTypes)).Cast<PopUpTypes>().Select(t => list[t]).ToArray());

		// The labels share the swimmers' parent, lanes, and sit 1.5 above each lane. For example,
		// lane 1 at y -4 gets its label at y -2.5.
		var names = Enumerable.Range(0, 3).Select(i => {
			var label = Node("playerName" + i, swimmers[i].transform.parent, -11f, -4f * i + 1.5f);
			Text("tm_name", label.transform);
			return label;
		}).ToArray();

		// The race scene always uses the multiplayer game controller, and every one of its
		// references is set here.
		var game = Node("GameController", null).AddComponent<GameControllerMultiplayer>();
		Set(game, "input", input);
		Set(game, "menusController", menu);
		Set(game, "timer", timer);
		Set(game, "swimmers", swimmers);
		Set(game, "recordLine", record.AddComponent<WorldRecordLine>());
		Set(game, "message", message.AddComponent<GameMessageController>());
		Set(game, "prefabSwimmer", prefab);
		Set(game, "playersName", names);
	}

	/// <summary>
	/// The hands' areas, each button in its area's middle.
	/// </summary>
	static void StrokeButtons(GameObject panel, SwimmingStyle style)
	{
		// The left area is at x -6 and the right at 6, both at y -3, each sprite 8 by 10 and named
		// after the stroke, for example butterfly_area. Each button sits at its holder's origin.
		foreach (var side in new[] { "left", "right" }) {
			var holder = Node(side, panel.transform, side == "left" ? -6f : 6f, -3f);
			var area = holder.AddComponent<tk2dSprite>();
			area.SetSprite(style.ToString().ToLower() + "_area");
			area.dimensions = new Vector2(8f, 10f);
			var button = Button("btn_" + side, holder.transform).gameObject.AddComponent<ButtonBreast>();
			button.area = area;
			Set(button, "isRight", side == "right");
			Set(button, "style", style);
		}
	}

	/// <summary>
	/// The popup object starts hidden. Setup runs first so that Wire fills only what it left empty,
	/// and the names in without stay unset.
	/// </summary>
	static T Popup<T>(string name, Transform parent, Action<T> setup = null, params string[] without) where T : PopUpBaseController
	{
		var popup = Hidden(Node(name, parent)).AddComponent<T>();
		if (setup != null)
			setup(popup);
		// The result popups draw their share picture with a font onto a post texture.
		if (Field(typeof(T), "myFont") != null) {
			// Only popup types that declare a myFont field, directly or through a base, get a
			// font, its texture and a 512 by 512 post texture.
			var font = new Font("Arial");
			Set(popup, "myFont", font);
			Set(popup, "myFontTexture", font.material.mainTexture);
			Set(popup, "postTexture", new Texture2D(512, 512));
		}
		return Wire(popup, without);
	}

	#endregion
}
