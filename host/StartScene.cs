// The host's "Start" scene (Unity's scene file): the start screen, and the managers, canvases and camera
// that are kept across scenes (DontDestroyThis).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The game server's address (GAME_SERVER_URL), the inspector setting of ItemAuctionManager.</summary>
	public static string ServerUrl { get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080"; } }
	/// <summary>The developer panel's isAllowed (GAME_DEV_PANEL=1), set in the scene as in the inspector.</summary>
	public static bool DevPanelAllowed { get { return Environment.GetEnvironmentVariable("GAME_DEV_PANEL") == "1"; } }

	/// <summary>
	/// Prefabs are registered before any scene builder. Each name here is the one other code loads
	/// by, e.g. the map's preloader asks for "Battle".
	/// </summary>
	public static void Register () {
		Prefabs.Register();
		Engine.RegisterScene("Start", StartScene);
		Engine.RegisterScene("Town", TownScene);
		Engine.RegisterScene("Map", MapScene);
		Engine.RegisterScene("Battle", BattleScene);
		Engine.RegisterScene("Victory", VictoryScene);
		Engine.RegisterScene("Defeat", DefeatScene);
		Engine.RegisterScene("AdventurerLobby", LobbyScene);
	}

	/// <summary>
	/// Every canvas in the host is made here, so the root or panel it returns already has a Canvas
	/// component for callers to build under.
	/// </summary>
	public static GameObject Canvas (string name, GameObject parent) {
		GameObject go = Build.Obj(name, parent, true);
		go.AddComponent<Canvas>();
		return go;
	}

	static void StartScene () {
		// Everything meant to outlive a scene change goes under this root: the event system, the
		// camera, the managers and the UI.
		GameObject keep = Build.Obj("DontDestroy");
		keep.AddComponent<DontDestroyThis>();
		Build.Obj("EventSystem", keep).AddComponent<EventSystem>();

		// the camera with its followers, and the managers of the game
		GameObject cam = Build.Obj("Main Camera", keep, new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		// The camera and its three followers all start disabled; the CameraManager below is handed
		// each of them.
		camera.enabled = false;
		Build.Add<SmoothFollow>(cam).enabled = false;
		Build.Add<ScrollingCamera>(cam).enabled = false;
		MapCam mapCam = cam.AddComponent<MapCam>();
		// MapCam is bounded to x from -20 to 20 and y from -5 to 15.
		mapCam.enabled = false; mapCam.minXLocation = -20f; mapCam.maxXLocation = 20f; mapCam.minYLocation = -5f; mapCam.maxYLocation = 15f;
		CameraEffects effects = Build.Add<CameraEffects>(Build.Obj("CameraEffects", cam));
		effects.colorCorrection = effects.gameObject.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
		Build.Obj("CameraMarker", keep).tag = "CameraMarker";

		GameObject managers = Build.Obj("Managers", keep);
		CameraManager cm = Build.Add<CameraManager>(Build.Obj("CameraManager", managers));
		cm.currentCamera = camera; cm.cameraEffects = effects;
		// The text is parented to the boss object with worldPositionStays false, so the
		// SetActive(false) that follows hides the text too.
		cm.bossCamText.transform.SetParent(cm.bossCamObject.transform, false); // the boss's name shows with its intro
		cm.bossCamObject.SetActive(false);
		cm.smoothFollow = cam.GetComponent<SmoothFollow>(); cm.scrollingCamera = cam.GetComponent<ScrollingCamera>(); cm.mapCam = cam.GetComponent<MapCam>();

		GameObject audio = Build.Obj("AudioManager", managers);
		AudioManager am = audio.AddComponent<AudioManager>();
		am.soundLevel = am.origSoundLevel = 0.7f; am.musicLevel = 0.7f;
		// This makes 46 sound-effect sources, with clips named "sfx 0" through "sfx 45".
		for (int i = 0; i < 46; i++) audio.AddComponent<AudioSource>().clip = Clip("sfx " + i);
		BackgroundMusicManager music = Build.Add<BackgroundMusicManager>(Build.Obj("BackgroundMusicManager", managers));
		// There is one BackgroundMusicClip per BackgroundMusicType value, each with a clip named
		// "music " plus the value's name.
		music.clips = Enum.GetValues(typeof(BackgroundMusicType)).Cast<BackgroundMusicType>()
			.Select(t => new BackgroundMusicClip { bgmType = t, clip = Clip("music " + t) }).ToArray();

		GameManager gm = Build.Add<GameManager>(Build.Obj("GameManager", managers));
		gm.versionNumber = "1.0";
		gm.previousTownMap = TownMap.None;
		gm.levelCap = 30;
		// There are 30 entries, one per level up to levelCap, each 100 times the level squared:
		// level 1 gives 100, level 3 gives 900 and level 30 gives 90000.
		gm.XPPerLevel = Enumerable.Range(1, 30).Select(l => 100 * l * l).ToList();
		gm.adventurerParent = Build.Obj("Adventurers", keep);
		// The developer panel is allowed only when GAME_DEV_PANEL is exactly "1".
		gm.gameObject.AddComponent<DevGUI>().isAllowed = DevPanelAllowed;
		Build.Obj("EventManager", managers).AddComponent<EventManager>();
		Build.Obj("PreloadedScenes", managers).AddComponent<PreloadedScenes>();
		Build.Obj("SaveLoad", managers).AddComponent<_GameSaveLoad>();
		Build.Obj("ItemAuctionManager", managers).AddComponent<ItemAuctionManager>().serverUrl = ServerUrl;
		TimeManager time = Build.Add<TimeManager>(Build.Obj("TimeManager", managers));
		time.dayLength = 24; time.stormChance = 10;
		time.rainAudio = Build.Obj("RainAudio", time.gameObject).AddComponent<EnableDisableAudio>();
		time.rainAudio.gameObject.AddComponent<AudioSource>().clip = Clip("rain");
		// The rain clip loops, like the day and night ambience.
		time.rainAudio.GetComponent<AudioSource>().loop = true;
		// Data.Fill runs only after every manager above sits under managers.
		Data.Fill(managers);

		// the canvases kept across scenes
		GameObject ui = Canvas("UI", keep);
		// MenuBar also registers the lobby prefabs and the new-adventurer banner.
		MenuBar(ui);
		ClockCanvas clock = Build.Add<ClockCanvas>(Canvas("ClockCanvas", ui));
		clock.cg.alpha = 0f;
		GameObject mapText = Build.Add<MapNameCanvas>(Canvas("MapNameCanvas", ui)).MapText;
		// This Animator is under ui, so the loop below starts it in "Hidden".
		mapText.AddComponent<Text>(); mapText.AddComponent<Animator>();
		Build.Add<FadeInOutCanvas>(Canvas("FadeInOutCanvas", ui));
		LoadingManager loading = Build.Add<LoadingManager>(Canvas("LoadingCanvas", ui));
		loading.GetComponent<Canvas>().sortingOrder = 1000; // drawn over every canvas; hidden, it lets clicks through
		loading.cg.blocksRaycasts = false;
		// Every panel must be built before the two loops below, or it would not start hidden.
		AdventurerPanels(ui);
		InventoryPanels(ui);
		SkillsPanel(ui);
		SettingsPanel(ui);
		InboxPanel(ui);
		BazaarPanel(ui);
		MerchantPanel(ui);
		QuestJournalPanel(ui);
		ToolTipPanel(ui);
		ItemToolTip(ui);
		Build.Add<ItemDropCanvas>(Canvas("ItemDropCanvas", ui));
		Build.Add<UIManager>(Canvas("UIManager", ui));
		// the animated panels start in their hidden state
		foreach (Animator a in ui.GetComponentsInChildren<Animator>(true)) a.Play("Hidden");
		// The ui root's own group and the menu bar's group are skipped; the menu bar's alpha was
		// already set to 0 in MenuBar.
		foreach (CanvasGroup g in ui.GetComponentsInChildren<CanvasGroup>(true)) if (g.gameObject != ui && g.GetComponent<MenuController>() == null) g.alpha = 0f;

		// the start screen
		GameObject screen = Canvas("StartScreen", null);
		// The start screen is built outside keep, so it is not under DontDestroyThis.
		Build.Button(screen, "ClickAnywhereToStart", gm, "ClickAnywhereToStart");
		Build.Label(screen, "ServerMessage").gameObject.AddComponent<ServerMessage>();
		Build.Button(screen, "Greenlight", gm, "GreenlightClicked");
		Build.Button(screen, "YouTube", gm, "YouTubeClicked");
	}

	static void AdventurerPanels (GameObject ui) {
		AdventurerCanvas canvas = Build.Add<AdventurerCanvas>(Canvas("AdventurerCanvas", ui));
		canvas.adventurerPanels = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject p = Build.Obj("AdventurerPanel" + i, canvas.gameObject);
			p.tag = "AdventurerPanel" + i;
			Build.Add<AdventurerPanel>(p);
			canvas.adventurerPanels[i] = p;
			// The fields adventurerPanel0 to adventurerPanel3 are set by name. If a name does not
			// match a public field, GetField returns null and SetValue throws.
			typeof(AdventurerCanvas).GetField("adventurerPanel" + i).SetValue(canvas, p.GetComponent<AdventurerPanel>());
			// Each panel is switched off only after the array and its field both hold it.
			p.SetActive(false);
		}
	}

	/// <summary>
	/// A bare clip that carries only its name, such as "sfx 3", "music " plus a type, "rain" or
	/// "ambience day".
	/// </summary>
	public static UnityEngine.AudioClip Clip (string name) { UnityEngine.AudioClip c = new UnityEngine.AudioClip(); c.name = name; return c; }
}
