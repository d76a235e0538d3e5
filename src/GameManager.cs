/*
 * Keeps persistent game state behind a lazily found singleton: four fixed party slots, owned
 * adventurers and skills, currency, and progress counters. OnLevelWasLoaded drives every scene
 * change. It first resets shared UI, camera and lighting state, then sets up the Victory, Defeat,
 * Battle, Town, Map or AdventurerLobby scene by its name. Slot state is mirrored across
 * adventurerSlotOccupied, adventurerTypeOccupied and the four adventurer fields. addAdventurer,
 * removeAdventurer and determineLeadAdventurer keep these in step with the UI panels and the lead
 * camera marker. Progress methods append to the counter lists and forward events to QuestManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;



/// <summary>
/// Drops gathered during one battle; OnLevelWasLoaded replaces it with a fresh instance each time
/// the Battle scene loads.
/// </summary>
[Serializable] 
public class SessionData  {
	public int pesoDrops;
	public List<ItemDrop> itemDrops = new List<ItemDrop>();
	public List<ItemDrop> weaponDrops = new List<ItemDrop>();
	public List<ItemDrop> equipmentDrops = new List<ItemDrop>();
}

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Cleared by EnableClicks, usually through the delayed CallEnableClicks.
	/// </summary>
	[HideInInspector]
	public bool disableClickables;
	public string versionNumber;
	public string latestVersionNumberAvailable;
	public string serverMessage;

	public bool isVersionCurrent;
	public string steamUserName;

	public bool loadTownReady;
	public bool loadMapReady;
	public bool loadBattleReady;

	public bool ADMINCONTROL;

	public int levelCap;

	public bool inputLocked;

	public GameObject adventurerParent;

	/// <summary>
	/// The four slot fields line up with indices 0 to 3 of adventurerSlotOccupied,
	/// adventurerTypeOccupied and BattleGrid homePositions; a field is only meaningful while its
	/// slot flag is 1.
	/// </summary>
	public Adventurer adventurer;
	public Adventurer adventurer1;
	public Adventurer adventurer2;
	public Adventurer adventurer3;



	/// <summary>
	/// Camera follow target, set by callSetLeadOrFollow to the lead adventurer's cameraMarker and
	/// kept unchanged when no slot is occupied.
	/// </summary>
	public GameObject leadingAdventurerCameraMarker;

	/// <summary>
	/// 1 marks an occupied slot and 0 an empty one; every party loop tests for exactly 1.
	/// </summary>
	public int[] adventurerSlotOccupied = new int[4];
	public AdventurerType[] adventurerTypeOccupied = new AdventurerType[4];

	public BattleMap currentBattleMap;
	public TownMap currentTownMap;
	public TownMap previousTownMap;

	public List<int> XPPerLevel = new List<int> ();

	public List<AdventurerType> adventurersOwned = new List<AdventurerType>();

	public List<Skill> activeSkillsOwned = new List<Skill>();

	public List<Skill> passiveSkillsOwned = new List<Skill>();

	public float pesos;
	public float crowns;

	public SessionData battleSessionData = new SessionData();

	//Counters
	[Header("COUNTERS")]
	public List<Counter> enemyKillCounter = new List<Counter>();
	/// <summary>
	/// Gets one entry per completed battle, so repeats of a map appear more than once, unlike
	/// battleSeen.
	/// </summary>
	public List<BattleMap> battleCompletedCounter = new List<BattleMap>();

	public List<BattleMap> battleSeen = new List<BattleMap>();

	public List<Counter> itemCollectedCounter = new List<Counter>();
	public List<Counter> weaponCollectedCounter = new List<Counter>();
	public List<Counter> equipmentCollectedCounter = new List<Counter>();
	public List<Counter> questCompleteCounter = new List<Counter>();
	public List<int> questNotifiedCounter = new List<int>();
		
	private static GameManager _instance;


	/// <summary>
	/// Looks up the scene's GameManager on first access and caches it; it stays null if none
	/// exists.
	/// </summary>
	public static GameManager Instance{get{
			if (_instance == null) {
				_instance = FindObjectOfType<GameManager> ();
			}
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("UNLOCKED ADVENTURERS!");
		// unlockAdventurer skips types already owned, so running this on every start adds the
		// starting adventurer at most once.
		unlockAdventurer (AdventurerType.AdventureSeekerConnor, true);
	}

	void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable so the static event never calls into a disabled
		// or destroyed manager.
		EventManager.OnNewDay += OnNewDay;
	}

	void OnDisable()
	{
		EventManager.OnNewDay -= OnNewDay;
	}

	public void delayedFirstAdventurer(){
		StartCoroutine (delayedFirstAdventurer (0f));
	}

	public void CallEnableClicks(float delay){
		// Cancelling first means only the latest request counts: calling with 2 and then with 0.5
		// clears the flag after 0.5 seconds.
		CancelInvoke("EnableClicks");
		Invoke("EnableClicks", delay);
	}
	public void EnableClicks(){
		disableClickables = false;
	}



	IEnumerator delayedFirstAdventurer(float delay) {
		yield return new WaitForSeconds(delay);
		// Puts the starting adventurer in slot zero; the prefab name matches the text
		// formalAdventurerName returns for that type.
		addAdventurer (AdventurerPosition.zero, "Adventure Seeker Connor");
	}

	public void ClickAnywhereToStart(){
		AudioManager.Instance.playClip (AudioClip.click);
		CameraManager.Instance.currentCamera.enabled = true;
		CallLoadSceneNow ("Town", true);
	}

	/// <summary>
	/// Shared reset first (load flags, input, party parent position, camera, canvases, sky
	/// effects), then per-scene setup, so no scene inherits effects from the one before, such as
	/// the green sky.
	/// </summary>
	void OnLevelWasLoaded(){
		loadTownReady = false;
		loadMapReady = false;
		loadBattleReady = false;

		TimeManager.Instance.SetLightValueNow ();

		inputLocked = false;
		adventurerParent.SetActive (true);
		adventurerParent.transform.position = new Vector3 (-.37f, 3.048147f, 0f);

		CameraManager.Instance.followTarget (null, false);
		CameraManager.Instance.resetScrollingCamera ();
		CameraManager.Instance.mapCam.enabled = false;

		AdventurerCanvas.Instance.cg.alpha = 0f;
		AdventurerCanvas.Instance.cg.blocksRaycasts = false;
		ClockCanvas.Instance.cg.alpha = 0f;
		InventoryController.Instance.isLeftSide = true;
		InventoryController.Instance.isLocked = true;
		InventoryController.Instance.closeButton.SetActive (true);
		InventoryController.Instance.RefreshCrownsText ();
		InventoryController.Instance.RefreshPesosText ();


		MenuController.Instance.cg.alpha = 0f;


		MenuController.Instance.cg.interactable = true;

		CameraManager.Instance.lobbyEffects.SetActive (false);
		CameraManager.Instance.cameraEffects.greenSky.SetActive (false);
		CameraManager.Instance.cameraEffects.colorCorrection.enabled = true;

		// Victory and Defeat both hide the party, force the inventory open without a close button
		// and hand out drops; only Victory records the battle as completed.
		if (Application.loadedLevelName == "Victory") {
			RegisterBattleComplete (currentBattleMap);
			adventurerParent.SetActive (false);

			// Setting isOpen false just before toggleMenu makes the toggle start from a known
			// closed state.
			InventoryController.Instance.isOpen = false;
			InventoryController.Instance.toggleMenu ();
			InventoryController.Instance.closeButton.SetActive (false);
			ItemSpawner.Instance.ProcessItemDrops ();

		}
		if (Application.loadedLevelName == "Defeat") {
			adventurerParent.SetActive (false);

			InventoryController.Instance.isOpen = false;
			InventoryController.Instance.toggleMenu ();
			InventoryController.Instance.closeButton.SetActive (false);

			ItemSpawner.Instance.ProcessItemDrops ();
		}
		if (Application.loadedLevelName == "Battle") {
			TimeManager.Instance.SceneLoadSetLightInstant ();
			CameraManager.Instance.SetCameraMarkerBattlePosition ();
			// Resets the per-battle drop record before the map starts collecting into it.
			battleSessionData = new SessionData();

			ClearSingleInstanceMenus ();
			ClockCanvas.Instance.cg.alpha = 1f;
			AdventurerCanvas.Instance.cg.alpha = 1f;
			AdventurerCanvas.Instance.cg.blocksRaycasts = true;

			MapNameCanvas.Instance.playMapText (formalMapName(currentBattleMap));

			// Every occupied adventurer is set to follower first, so a lead left over from an
			// earlier scene is cleared before determineLeadAdventurer picks one.
			if (adventurerSlotOccupied [0]==1) {
				adventurer.setLeadOrFollower (false);
			}
			if (adventurerSlotOccupied [1]==1) {
				adventurer1.setLeadOrFollower (false);
			}
			if (adventurerSlotOccupied [2]==1) {
				adventurer2.setLeadOrFollower (false);
			}
			if (adventurerSlotOccupied [3]==1) {
				adventurer3.setLeadOrFollower (false);
			}

			determineLeadAdventurer ();



			// This runs after determineLeadAdventurer because each call reads the isLead it just
			// set; slot i starts at home position i.
			if (adventurerSlotOccupied [0]==1) {
				adventurer.initializeForBattle (BattleGrid.Instance.homePositions [0], adventurer.isLead);
			}
			if (adventurerSlotOccupied [1]==1) {
				adventurer1.initializeForBattle (BattleGrid.Instance.homePositions [1], adventurer1.isLead);
			}
			if (adventurerSlotOccupied [2]==1) {
				adventurer2.initializeForBattle (BattleGrid.Instance.homePositions [2], adventurer2.isLead);
			}
			if (adventurerSlotOccupied [3]==1) {
				adventurer3.initializeForBattle (BattleGrid.Instance.homePositions [3], adventurer3.isLead);
			}


			if(currentBattleMap == BattleMap.FearedOblivion){
				CameraManager.Instance.cameraEffects.greenSky.SetActive(true);
				CameraManager.Instance.cameraEffects.colorCorrection.enabled = false;

			}

			// The wave number is reset and the camera is aimed at the lead marker before StartMap
			// starts the battle.
			BattleManager.Instance.currentWaveNumber = 1;
			CameraManager.Instance.followTarget(leadingAdventurerCameraMarker, true);

			BattleManager.Instance.StartMap ();
		}

		if (Application.loadedLevelName == "Town") {



			// Only this town shifts the camera up 7 units.
			if(Instance.currentTownMap == TownMap.Ranalong){
				CameraManager.Instance.currentCamera.transform.position+=new Vector3(0f,7f);
			}

			TimeManager.Instance.SceneLoadSetLightInstant ();
			InboxController.Instance.GetInboxPesos ();
			InboxController.Instance.GetInboxWeapons ();
			determineLeadAdventurer ();
			CameraManager.Instance.currentCamera.enabled = true;
			InventoryController.Instance.isLeftSide = false;
			InventoryController.Instance.isLocked = false;
			ClockCanvas.Instance.cg.alpha = 1f;
			CameraManager.Instance.followTarget (leadingAdventurerCameraMarker, true);

			MapNameCanvas.Instance.playMapText (formalMapName(currentTownMap));
			MenuController.Instance.cg.alpha = 1f;

			MenuController.Instance.cg.interactable = true;
			MenuController.Instance.cg.blocksRaycasts = true;
				
			if (adventurerSlotOccupied [0]==1) {
				adventurer.initializeForTown ();
			}
			if (adventurerSlotOccupied [1]==1) {
				adventurer1.initializeForTown ();
			}
			if (adventurerSlotOccupied [2]==1) {
				adventurer2.initializeForTown ();
			}
			if (adventurerSlotOccupied [3]==1) {
				adventurer3.initializeForTown ();
			}

			TownManager.Instance.SetTownMap (currentTownMap);
			// Compares with previousTownMap before it is overwritten on the next line, so
			// reloading the same town uses the GlobeSpawn point and a different town uses
			// NormalSpawn.
			SetAdventurersTownPosition (currentTownMap == previousTownMap, null);
			previousTownMap = currentTownMap;
			// Runs after everyone is placed on the single spawn point, so that point becomes the
			// base the offsets spread out from.
			RandomizeAdventurerPositions ();
		}
		if (Application.loadedLevelName == "Map") {
			adventurerParent.SetActive (false);

			MenuController.Instance.cg.interactable = false;
			CameraManager.Instance.scrollingCamera.enabled = false;
			CameraManager.Instance.mapCam.enabled = true;
			CameraManager.Instance.currentCamera.transform.position = new Vector3(-4.5f, 6.9f, -10f);
		}
		if(Application.loadedLevelName == "AdventurerLobby"){
			MenuController.Instance.ToggleLobbyArrow(false);
			MenuController.Instance.cg.alpha = 0f;
			MenuController.Instance.cg.interactable = false;
			CameraManager.Instance.lobbyEffects.SetActive(true);
			// In the lobby the party is moved far up instead of being deactivated.
			adventurerParent.transform.position = new Vector3(0f,100f,0);
		}

		TimeManager.Instance.setLightingAndWeatherIcon ();


	}
		
	/// <summary>
	/// Adds the change, truncates toward zero and clamps at zero. For example, 10.7 plus 2.5 gives
	/// 13.2, stored as 13; 5 plus -8 gives -3, which is clamped to 0.
	/// </summary>
	public void incPesos(float _inc){


		pesos+=_inc;
		Debug.Log("Pesos:"+pesos + " inc:" + _inc);
		pesos = (int)pesos;
		if(pesos < 0){
			Debug.Log ("You ran out of pesos!");
			pesos = 0;
		}
		InventoryController.Instance.RefreshPesosText ();
	}
		
	/// <summary>
	/// Destroys every object tagged SingleInstanceMenu; the Battle load calls this before showing
	/// its canvases.
	/// </summary>
	public void ClearSingleInstanceMenus(){
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("SingleInstanceMenu");
		foreach(GameObject go in gos){
			Destroy(go);
		}
	}
		
	/// <summary>
	/// Chooses the GlobeSpawn or NormalSpawn tagged object and moves that spawn object itself to
	/// returnPoint when one is given. Every Adventurer-tagged object is then stacked on it, so a
	/// scene lacking the chosen tag makes go null.
	/// </summary>
	public void SetAdventurersTownPosition(bool isReturning, Transform returnPoint){
		GameObject go = null;
		if(isReturning){
			go = GameObject.FindGameObjectWithTag("GlobeSpawn");
		}else{
			go = GameObject.FindGameObjectWithTag("NormalSpawn");
		}
		if(returnPoint!=null){
			go.transform.position =returnPoint.position;
		}

		GameObject[] gos = GameObject.FindGameObjectsWithTag ("Adventurer");
		for (int i = 0; i < gos.Length; i++) {
			Debug.Log("Setting Adventurer to:"+go.transform.position.z);
			gos [i].transform.position = go.transform.position;
		}
	}

	/// <summary>
	/// Shifts each adventurer right by twice its index in the found array, for example by 0, 2 and
	/// 4 units for three adventurers.
	/// </summary>
	public void RandomizeAdventurerPositions(){

		GameObject[] gos = GameObject.FindGameObjectsWithTag ("Adventurer");
		for (int i = 0; i < gos.Length; i++) {
			gos [i].transform.position =new Vector3(gos[i].transform.position.x, gos[i].transform.position.y, gos[i].transform.position.z);
			//offset adventurers
			gos [i].transform.position += new Vector3(i*2,0f,0f);
		}
	}

	/// <summary>
	/// The first occupied slot in index order becomes lead and the rest become followers. For
	/// example, flags {0,1,1,0} make adventurer1 lead and adventurer2 follower, and the camera
	/// marker moves to adventurer1. With no occupied slot nothing changes.
	/// </summary>
	public void determineLeadAdventurer(){
		bool isValid = false;
		if (adventurerSlotOccupied [0] == 1) {
			adventurer.isLead = true;
			isValid = true;
			callSetLeadOrFollow (0, adventurer.isLead);
		} 
		if (adventurerSlotOccupied [1] == 1) {
			if (!isValid) {
				isValid = true;
				adventurer1.isLead = true;
			} else {
				adventurer1.isLead = false;
			}
			callSetLeadOrFollow (1, adventurer1.isLead);
		} 
		if (adventurerSlotOccupied [2] == 1) {
			if (!isValid) {
				isValid = true;
				adventurer2.isLead = true;
			} else {
				adventurer2.isLead = false;
			}
			callSetLeadOrFollow (2, adventurer2.isLead);
		}
		if (adventurerSlotOccupied [3] == 1) {

			if (!isValid) {
				isValid = true;
				adventurer3.isLead = true;
			} else {
				adventurer3.isLead = false;
			}
			callSetLeadOrFollow (3, adventurer3.isLead);
		} 
	}

	/// <summary>
	/// Maps a slot index to its adventurer field and, for the leader only, repoints the marker the
	/// camera follows.
	/// </summary>
	private void callSetLeadOrFollow(int _i, bool isLeader){
		switch (_i) {
		case 0:
			{

				adventurer.setLeadOrFollower (isLeader);
				if (isLeader)
					Instance.leadingAdventurerCameraMarker = adventurer.cameraMarker;
				break;
			}
		case 1:
			{
				adventurer1.setLeadOrFollower (isLeader);
				if (isLeader)
					Instance.leadingAdventurerCameraMarker = adventurer1.cameraMarker;
				break;
			}
		case 2:
			{
				adventurer2.setLeadOrFollower (isLeader);
				if (isLeader)
					Instance.leadingAdventurerCameraMarker = adventurer2.cameraMarker;
				break;
			}
		case 3:
			{
				adventurer3.setLeadOrFollower (isLeader);
				if (isLeader)
					Instance.leadingAdventurerCameraMarker = adventurer3.cameraMarker;
				break;
			}
		}
	}

	public void CallLoadSceneNow(string sceneName, bool useAsynch){
		// Scene activation is delegated to PreloadedScenes; the scene setup itself then happens in
		// OnLevelWasLoaded.
		PreloadedScenes.Instance.ActivateScenesBasic (sceneName);
	}

	public void CallLoadSceneBasic(string sceneName){
		Application.LoadLevel(sceneName);
	}
		
	/// <summary>
	/// Hides only the first object tagged Overlay, if there is one.
	/// </summary>
	private void disableObjectsBeforeLoad(){
		GameObject go = GameObject.FindGameObjectWithTag ("Overlay");
		if (go != null) {
			go.SetActive (false);
		}
	}

	/// <summary>
	/// Display names for map banners; any BattleMap without a case gets the closing fallback name.
	/// </summary>
	public string formalMapName(BattleMap bm){
		switch (bm) {
		case BattleMap.TomatoBattlefield:
			return "Tomato Battlefield";
		case BattleMap.RailroadJunction:
			return "Railroad Junction";
		case BattleMap.BlueberryGardens:
			return "Blueberry Gardens";
		case BattleMap.BloodboundPathway:
			return "Bloodbound Pathway";
		case BattleMap.ShrineOfBones:
			return "Shrine of Bones";
		case BattleMap.TravelersShortcut:
			return "Traveler's Shortcut";
		case BattleMap.FearedOblivion:
			return "Feared Oblivion";
		case BattleMap.SpikedOutskirts:
			return "Spiked Outskirts";
		case BattleMap.ChiefsTent:
			return "Chief's Tent";
		case BattleMap.StrangeSwamp:
			return "Strange Swamp";
		case BattleMap.LurkingSwamp:
			return "Lurking Swamp";
		case BattleMap.ToadKingdomEntrance:
			return "Toad Kingdom Entrance";
		}
		return "Amnon's Mystery";
	}
	/// <summary>
	/// Display name for each adventurer type, and Mystery for any type without a case.
	/// </summary>
	public string formalAdventurerName(AdventurerType at){
		switch (at) {
		case AdventurerType.AdventureSeekerConnor:
			return "Adventure Seeker Connor";
		case AdventurerType.SorceressZakira:
			return "Sorceress Zakira";
		case AdventurerType.WhiteTiger:
			return "White Tiger";
		case AdventurerType.TwistedWizard:
			return "Twisted Wizard";
		case AdventurerType.ScottGradog:
			return "Scott Gradog";
		}
		return "Mystery";
	}
	/// <summary>
	/// Town display names; the fallback string marks a TownMap value that still needs a case.
	/// </summary>
	public string formalMapName(TownMap tm){
		switch (tm) {
		case TownMap.EternalFarmland:
			return "Eternal Farmland";
		case TownMap.TravelersRoad:
			return "Traveler's Road";
		case TownMap.Ranalong:
			return "Ranalong";
		case TownMap.BellyOfTheBeast:
			return "Belly of The Beast Tavern";
		case TownMap.ImperialPalace:
			return "Imperial Palace";
		}
		return "GameManager.FormalMapName REQUIRED";
	}
	/// <summary>
	/// Converts a slot index 0 to 3 into its enum value; any other int logs an error and falls back
	/// to slot zero.
	/// </summary>
	public AdventurerPosition formalAdventurerPosition(int _i){
		switch (_i) {
		case 0:
			return AdventurerPosition.zero;
		case 1:
			return AdventurerPosition.one;
		case 2:
			return AdventurerPosition.two;
		case 3:
			return AdventurerPosition.three;
		}
		print("ERROR NO ADVENTURER POSITION MATCH");
		return AdventurerPosition.zero;
	}

	/// <summary>
	/// Saves a template of each occupied slot's adventurer through AdventurerManager.
	/// </summary>
	public void TemplatizeAdventurers(){
		Debug.Log("Templateize");
		if (adventurerSlotOccupied [0] == 1) {
			AdventurerManager.Instance.CreateAdventurerTemplate(adventurer);
		} 
		if (adventurerSlotOccupied [1] == 1) {
			AdventurerManager.Instance.CreateAdventurerTemplate(adventurer1);
		} 
		if (adventurerSlotOccupied [2] == 1) {
			AdventurerManager.Instance.CreateAdventurerTemplate(adventurer2);
		}
		if (adventurerSlotOccupied [3] == 1) {
			AdventurerManager.Instance.CreateAdventurerTemplate(adventurer3);
		}

	}

	/// <summary>
	/// The matching branch marks the slot, opens its equipment and party panels, and instantiates
	/// the prefab named prefabName from Resources. It then applies the stored template, records the
	/// type and slot, and reparents under adventurerParent. Reparenting restores the saved
	/// localPosition, keeping the prefab's own offset relative to the party parent rather than its
	/// world position. Skill tabs are rebuilt after the branch.
	/// </summary>
	public Adventurer addAdventurer(AdventurerPosition advPosition, string prefabName){

		GameObject go = null;
		if (advPosition == AdventurerPosition.zero) {
			adventurerSlotOccupied [0] = 1;
			EquipmentController.Instance.ToggleAPanel (0, true);
			AdventurerCanvas.Instance.ToggleAPanel (0, true);

			go = (GameObject)Instantiate (Resources.Load(prefabName));
			go.SetActive (true);

			adventurer  = go.GetComponent<Adventurer>();
			AdventurerManager.Instance.ApplyTemplate(adventurer);
			adventurerTypeOccupied [0] = adventurer.adventurerType;
			adventurer.adventurerPosition = advPosition;
			Vector3 pos = new Vector3 ();

			pos = go.transform.localPosition;
			go.transform.parent = adventurerParent.transform;
			go.transform.localPosition = pos;
		}
		if (advPosition == AdventurerPosition.one) {
			adventurerSlotOccupied [1] = 1;
			EquipmentController.Instance.ToggleAPanel (1, true);
			AdventurerCanvas.Instance.ToggleAPanel (1, true);

			go = (GameObject)Instantiate (Resources.Load(prefabName));;
			go.SetActive (true);

			adventurer1  = go.GetComponent<Adventurer>();
			AdventurerManager.Instance.ApplyTemplate(adventurer1);
			adventurerTypeOccupied [1] = adventurer1.adventurerType;
			adventurer1.adventurerPosition = advPosition;
			Vector3 pos = new Vector3 ();

			pos = go.transform.localPosition;
			go.transform.parent = adventurerParent.transform;
			go.transform.localPosition = pos;
		}
		if (advPosition == AdventurerPosition.two) {
			adventurerSlotOccupied [2] = 1;
			EquipmentController.Instance.ToggleAPanel (2, true);
			AdventurerCanvas.Instance.ToggleAPanel (2, true);

			go = (GameObject)Instantiate (Resources.Load(prefabName));;
			go.SetActive (true);

			adventurer2  = go.GetComponent<Adventurer>();
			AdventurerManager.Instance.ApplyTemplate(adventurer2);
			adventurerTypeOccupied [2] = adventurer2.adventurerType;
			adventurer2.adventurerPosition = advPosition;
			Vector3 pos = new Vector3 ();

			pos = go.transform.localPosition;
			go.transform.parent = adventurerParent.transform;
			go.transform.localPosition = pos;
		}
		if (advPosition == AdventurerPosition.three) {
			adventurerSlotOccupied [3] = 1;
			EquipmentController.Instance.ToggleAPanel (3, true);
			AdventurerCanvas.Instance.ToggleAPanel (3, true);

			go = (GameObject)Instantiate (Resources.Load(prefabName));
			go.SetActive (true);

			adventurer3  = go.GetComponent<Adventurer>();
			AdventurerManager.Instance.ApplyTemplate(adventurer3);
			adventurerTypeOccupied [3] = adventurer3.adventurerType;
			adventurer3.adventurerPosition = advPosition;

			Vector3 pos = new Vector3 ();

			pos = go.transform.localPosition;
			go.transform.parent = adventurerParent.transform;
			go.transform.localPosition = pos;

		}

		SkillsCanvasController.Instance.setAllEmpty ();
		SkillsCanvasController.Instance.setAllAdventurerTabs();

		// Reads from the object just created, so go must have been set by one of the four
		// branches.
		return go.GetComponent<Adventurer>();
	}

	public void CallUnlockAdventurerDelayed(AdventurerType at, bool isSilent, float delay){
		StartCoroutine (UnlockAdventurerDelayed (at, isSilent, delay));
	}

	public IEnumerator UnlockAdventurerDelayed(AdventurerType at, bool isSilent, float delay) {
		yield return new WaitForSeconds(delay);
		unlockAdventurer (at, isSilent);
	}

	/// <summary>
	/// The owned list is scanned for duplicates, so an unlock only adds the type once. The sound,
	/// popup and lobby arrow appear only for a new type when isSilent is false.
	/// </summary>
	public void unlockAdventurer(AdventurerType at, bool isSilent){
		bool isNew = true;
		foreach(AdventurerType _at in adventurersOwned){
			if(_at == at){
				isNew = false;
			}
		}

		if (isNew) {
			adventurersOwned.Add (at);
			if (!isSilent) {
				AudioManager.Instance.playClip (AudioClip.charunlock);
				GameObject go = (GameObject)Instantiate (Resources.Load ("NewAdventurerUnlocked"));
				NewAdventurerUnlocked nau = go.GetComponent<NewAdventurerUnlocked> ();
				nau.Init (at);
				MenuController.Instance.ToggleLobbyArrow(true);
				//Display unlock character dialog
			}
		}

	}



	/// <summary>
	/// Clears the slot flag and panels and removes the skill tab. It saves a template before
	/// destroying the object, so addAdventurer can restore the state later. The field still refers
	/// to the destroyed object afterwards, and only the cleared flag guards against using it.
	/// </summary>
	public void removeAdventurer(AdventurerPosition advPosition){
		print("Remove adventurer"+advPosition);
		if (advPosition == AdventurerPosition.zero) {
			adventurerSlotOccupied [0] = 0;
			EquipmentController.Instance.ToggleAPanel (0, false);
			AdventurerCanvas.Instance.ToggleAPanel (0, false);
			SkillsCanvasController.Instance.removeAdventurerTabByAdventurer(adventurer);
			AdventurerManager.Instance.CreateAdventurerTemplate (adventurer);
			adventurerTypeOccupied [0] = AdventurerType.Empty;
			Destroy (adventurer.gameObject);
		} 
		if (advPosition == AdventurerPosition.one) {
			adventurerSlotOccupied [1] = 0;
			EquipmentController.Instance.ToggleAPanel (1, false);
			AdventurerCanvas.Instance.ToggleAPanel (1, false);
			SkillsCanvasController.Instance.removeAdventurerTabByAdventurer(adventurer1);
			AdventurerManager.Instance.CreateAdventurerTemplate (adventurer1);
			adventurerTypeOccupied [1] = AdventurerType.Empty;
			Destroy (adventurer1.gameObject);

		} 
		if (advPosition == AdventurerPosition.two) {
			adventurerSlotOccupied [2] = 0;
			EquipmentController.Instance.ToggleAPanel (2, false);
			AdventurerCanvas.Instance.ToggleAPanel (2, false);
			SkillsCanvasController.Instance.removeAdventurerTabByAdventurer(adventurer2);
			AdventurerManager.Instance.CreateAdventurerTemplate (adventurer2);
			adventurerTypeOccupied [2] = AdventurerType.Empty;
			Destroy (adventurer2.gameObject);
		} 
		if (advPosition == AdventurerPosition.three) {
			adventurerSlotOccupied [3] = 0;
			EquipmentController.Instance.ToggleAPanel (3, false);
			AdventurerCanvas.Instance.ToggleAPanel (3, false);
			SkillsCanvasController.Instance.removeAdventurerTabByAdventurer(adventurer3);
			AdventurerManager.Instance.CreateAdventurerTemplate (adventurer3);
			adventurerTypeOccupied [3] = AdventurerType.Empty;
			Destroy (adventurer3.gameObject);
		} 

		SkillsCanvasController.Instance.setAllEmpty ();
		SkillsCanvasController.Instance.setAllAdventurerTabs();
	}

	/// <summary>
	/// Returns the first Adventurer-tagged object whose isLead is true, or null. Each tagged object
	/// must carry an Adventurer component, or the isLead read throws.
	/// </summary>
	public GameObject GetLeadAdventurerObject(){
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Adventurer");
		foreach(GameObject go in gos){
			if(go.GetComponent<Adventurer>().isLead){
				return go;
			}
		}
		return null;
	}

	public Adventurer GetLeadAdventurer(){
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Adventurer");
		foreach(GameObject go in gos){
			if(go.GetComponent<Adventurer>().isLead){
				return go.GetComponent<Adventurer>();
			}
		}
		return null;
	}
	/// <summary>
	/// Indices outside 0 to 3 give null; for a slot whose flag is 0 the field may be stale, so
	/// check adventurerSlotOccupied first.
	/// </summary>
	public Adventurer getAdventurer(int _i){
		switch (_i) {
		case 0:
			{
				return this.adventurer;
			}
		case 1:
			{
				return this.adventurer1;
			}
		case 2:
			{
				return this.adventurer2;
			}
		case 3:
			{
				return this.adventurer3;
			}
		}
		return null;
	}
	/// <summary>
	/// Marks every adventurer of the given type as lead and all others as followers. Unlike
	/// determineLeadAdventurer, it sets neither isLead nor the camera marker here.
	/// </summary>
	public void setLeadAdventurer(AdventurerType _adventurerType){
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Adventurer");
		foreach(GameObject go in gos){
			Adventurer adv = go.GetComponent<Adventurer>();
			if(adv.adventurerType==_adventurerType){
				adv.setLeadOrFollower(true);
			}else{
				adv.setLeadOrFollower(false);
			}
		}
	}
	public void RegisterBattleComplete(BattleMap battleMap){
		battleCompletedCounter.Add (battleMap);
		QuestManager.Instance.ProcessBattleComplete (battleMap);
		Debug.Log ("registered battle Completed" + battleMap);
	}

	/// <summary>
	/// Adds one Counter per kill, with only the enemy id set, so the number of entries with an id
	/// is that enemy's kill count; QuestManager is told of every death.
	/// </summary>
	public void registerEnemyDeath(int i){
		Counter c = new Counter();
		c.item = i;
		enemyKillCounter.Add (c);
		QuestManager.Instance.ProcessEnemyDeath (i);
		Debug.Log ("registered enemy death:" + i);
	}

	/// <summary>
	/// Adds one entry per completion without notifying QuestManager.
	/// </summary>
	public void incQuestCompleteCounter(int _id){
		Counter c = new Counter();
		c.item = _id;
		questCompleteCounter.Add (c);
	}

	/// <summary>
	/// Subscribed in OnEnable; for now it only logs.
	/// </summary>
	public void OnNewDay(){
		Debug.Log ("New Day Fired in game manager");
	}



	/// <summary>
	/// Each link button plays the click sound, then opens its page through Application.OpenURL.
	/// </summary>
	public void TwitterClicked(){
		AudioManager.Instance.playClip (AudioClip.click);
		LoadWebsite ("https://twitter.com/example_studio");
	}

	public void GreenlightClicked(){
		AudioManager.Instance.playClip (AudioClip.click);
		LoadWebsite ("http://steamcommunity.com/sharedfiles/filedetails/?id=000000000");
	}
	public void YouTubeClicked(){
		AudioManager.Instance.playClip (AudioClip.click);
		LoadWebsite ("https://www.youtube.com/user/example_studio");
	}

	void LoadWebsite(string url) {
		Application.OpenURL( url);
	}

	/// <summary>
	/// Adds each map once, unlike battleCompletedCounter.
	/// </summary>
	public void AddBattleScene(BattleMap bm){
		if (battleSeen.Contains (bm)) {
			return;
		}
		battleSeen.Add (bm);
	}
}
