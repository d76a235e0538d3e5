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

	public static void Register () {
		Prefabs.Register();
		Engine.RegisterScene("Start", StartScene);
		Engine.RegisterScene("Town", TownScene);
	}

	static GameObject Canvas (string name, GameObject parent) {
		GameObject go = Build.Obj(name, parent, true);
		go.AddComponent<Canvas>();
		return go;
	}

	static void StartScene () {
		GameObject keep = Build.Obj("DontDestroy");
		keep.AddComponent<DontDestroyThis>();
		Build.Obj("EventSystem", keep).AddComponent<EventSystem>();

		// the camera with its followers, and the managers of the game
		GameObject cam = Build.Obj("Main Camera", keep, new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.enabled = false;
		Build.Add<SmoothFollow>(cam).enabled = false;
		Build.Add<ScrollingCamera>(cam).enabled = false;
		cam.AddComponent<MapCam>().enabled = false;
		CameraEffects effects = Build.Add<CameraEffects>(Build.Obj("CameraEffects", cam));
		effects.colorCorrection = effects.gameObject.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
		Build.Obj("CameraMarker", keep).tag = "CameraMarker";

		GameObject managers = Build.Obj("Managers", keep);
		CameraManager cm = Build.Add<CameraManager>(Build.Obj("CameraManager", managers));
		cm.currentCamera = camera; cm.cameraEffects = effects;
		cm.smoothFollow = cam.GetComponent<SmoothFollow>(); cm.scrollingCamera = cam.GetComponent<ScrollingCamera>(); cm.mapCam = cam.GetComponent<MapCam>();

		GameObject audio = Build.Obj("AudioManager", managers);
		AudioManager am = audio.AddComponent<AudioManager>();
		am.soundLevel = am.origSoundLevel = 0.7f; am.musicLevel = 0.7f;
		for (int i = 0; i < 46; i++) audio.AddComponent<AudioSource>().clip = Clip("sfx " + i);
		BackgroundMusicManager music = Build.Add<BackgroundMusicManager>(Build.Obj("BackgroundMusicManager", managers));
		music.clips = Enum.GetValues(typeof(BackgroundMusicType)).Cast<BackgroundMusicType>()
			.Select(t => new BackgroundMusicClip { bgmType = t, clip = Clip("music " + t) }).ToArray();

		GameManager gm = Build.Add<GameManager>(Build.Obj("GameManager", managers));
		gm.versionNumber = "1.0";
		gm.previousTownMap = TownMap.None;
		gm.levelCap = 30;
		gm.XPPerLevel = Enumerable.Range(1, 30).Select(l => 100 * l * l).ToList();
		gm.adventurerParent = Build.Obj("Adventurers", keep);
		gm.gameObject.AddComponent<DevGUI>().isAllowed = DevPanelAllowed;
		Build.Obj("EventManager", managers).AddComponent<EventManager>();
		Build.Obj("PreloadedScenes", managers).AddComponent<PreloadedScenes>();
		Build.Obj("SaveLoad", managers).AddComponent<_GameSaveLoad>();
		Build.Obj("ItemAuctionManager", managers).AddComponent<ItemAuctionManager>().serverUrl = ServerUrl;
		TimeManager time = Build.Add<TimeManager>(Build.Obj("TimeManager", managers));
		time.dayLength = 24; time.stormChance = 10;
		time.rainAudio = Build.Obj("RainAudio", time.gameObject).AddComponent<EnableDisableAudio>();
		time.rainAudio.gameObject.AddComponent<AudioSource>().clip = Clip("rain");
		Data.Fill(managers);

		// the canvases kept across scenes
		GameObject ui = Canvas("UI", keep);
		MenuBar(ui);
		ClockCanvas clock = Build.Add<ClockCanvas>(Canvas("ClockCanvas", ui));
		clock.cg.alpha = 0f;
		GameObject mapText = Build.Add<MapNameCanvas>(Canvas("MapNameCanvas", ui)).MapText;
		mapText.AddComponent<Text>(); mapText.AddComponent<Animator>();
		Build.Add<FadeInOutCanvas>(Canvas("FadeInOutCanvas", ui));
		LoadingManager loading = Build.Add<LoadingManager>(Canvas("LoadingCanvas", ui));
		AdventurerPanels(ui);
		InventoryPanels(ui);
		SkillsCanvasController skills = Build.Add<SkillsCanvasController>(Canvas("SkillsCanvas", ui));
		skills.adventurerTabs = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			skills.adventurerTabs[i] = Build.Button(skills.gameObject, "SkillTab" + i, skills, "TabClicked", i).gameObject;
			Build.Label(skills.adventurerTabs[i], "Name");
		}
		Build.Add<SettingsController>(Canvas("SettingsCanvas", ui));
		Build.Add<InboxController>(Canvas("InboxCanvas", ui));
		Build.Add<BazaarCanvasController>(Canvas("BazaarCanvas", ui));
		Build.Add<MerchantCanvasController>(Canvas("MerchantCanvas", ui));
		Build.Add<QuestJournalCanvas>(Canvas("QuestJournalCanvas", ui));
		Build.Add<ToolTipCanvasController>(Canvas("ToolTipCanvas", ui));
		Build.Add<ItemDropCanvas>(Canvas("ItemDropCanvas", ui));
		Build.Add<UIManager>(Canvas("UIManager", ui));
		// the animated panels start in their hidden state
		foreach (Animator a in ui.GetComponentsInChildren<Animator>(true)) a.Play("Hidden");
		foreach (CanvasGroup g in ui.GetComponentsInChildren<CanvasGroup>(true)) if (g.gameObject != ui && g.GetComponent<MenuController>() == null) g.alpha = 0f;

		// the start screen
		GameObject screen = Canvas("StartScreen", null);
		Build.Button(screen, "ClickAnywhereToStart", gm, "ClickAnywhereToStart");
		Build.Label(screen, "ServerMessage").gameObject.AddComponent<ServerMessage>();
		Build.Button(screen, "Greenlight", gm, "GreenlightClicked");
		Build.Button(screen, "YouTube", gm, "YouTubeClicked");
	}

	static void MenuBar (GameObject ui) {
		GameObject bar = Canvas("MenuBar", ui);
		MenuController menu = Build.Add<MenuController>(bar);
		menu.cg.alpha = 0f;
		Build.Button(bar, "Equipment", menu, "equipmentClicked");
		Build.Button(bar, "Inventory", menu, "inventoryClicked");
		Build.Button(bar, "Settings", menu, "settingsClicked");
		Build.Button(bar, "Inbox", menu, "InboxClicked");
		foreach (string m in new[] { "skillsClicked", "questJournalClicked", "lobbyClicked" })
			if (typeof(MenuController).GetMethod(m) != null) Build.Button(bar, m.Replace("Clicked", "").Substring(0, 1).ToUpper() + m.Replace("Clicked", "").Substring(1), menu, m);
	}

	static void AdventurerPanels (GameObject ui) {
		AdventurerCanvas canvas = Build.Add<AdventurerCanvas>(Canvas("AdventurerCanvas", ui));
		canvas.adventurerPanels = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject p = Build.Obj("AdventurerPanel" + i, canvas.gameObject);
			p.tag = "AdventurerPanel" + i;
			Build.Add<AdventurerPanel>(p);
			canvas.adventurerPanels[i] = p;
			typeof(AdventurerCanvas).GetField("adventurerPanel" + i).SetValue(canvas, p.GetComponent<AdventurerPanel>());
			p.SetActive(false);
		}
	}

	/// <summary>The inventory (slot0..slot23) and the four equipment panels with their slots.</summary>
	static void InventoryPanels (GameObject ui) {
		InventoryController inventory = Build.Add<InventoryController>(Canvas("InventoryCanvas", ui));
		GameObject grid = Build.Obj("Slots", inventory.gameObject);
		for (int i = 0; i < 24; i++) InventoryManager.Instance.slots.Add(Slot(grid, "slot" + i, SlotType.notequippable, InvSlotType.Inventory).gameObject);
		EquipmentController equipment = Build.Add<EquipmentController>(Canvas("EquipmentCanvas", ui));
		equipment.scenesAllowedIn = new List<string> { "Town", "Battle", "Victory", "Defeat" };
		equipment.equipmentPanels = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject p = Build.Obj("EquipmentPanel" + i, equipment.gameObject);
			p.tag = "EquipmentPanel" + i;
			EquipmentPanel ep = Build.Add<EquipmentPanel>(p);
			foreach (var f in new[] { ("helmetSlot", SlotType.head), ("armorSlot", SlotType.body), ("hand1Slot", SlotType.weapon1), ("hand2Slot", SlotType.weapon2),
				("beltSlot", SlotType.belt), ("necklaceSlot", SlotType.necklace), ("ring1Slot", SlotType.ring), ("ring2Slot", SlotType.ring2),
				("gloveSlot", SlotType.hands), ("bootSlot", SlotType.legs) }) {
				InventorySlot slot = Slot(p, f.Item1 + i, f.Item2, InvSlotType.Equipment);
				slot.ep = ep;
				typeof(EquipmentPanel).GetField(f.Item1).SetValue(ep, slot);
			}
			equipment.equipmentPanels[i] = p;
			p.SetActive(false);
		}
	}
	static InventorySlot Slot (GameObject parent, string name, SlotType type, InvSlotType invType) {
		GameObject go = Build.Obj(name, parent, true);
		go.AddComponent<Image>();
		InventorySlot slot = Build.Add<InventorySlot>(go);
		slot.slotType = type; slot.invSlotType = invType;
		go.AddComponent<Draggable>();
		slot.sellBtn.AddComponent<Button>().onClick.AddPersistentListener(slot, "sellButton");
		return slot;
	}

	public static UnityEngine.AudioClip Clip (string name) { UnityEngine.AudioClip c = new UnityEngine.AudioClip(); c.name = name; return c; }
}
