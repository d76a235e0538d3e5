// The host's "Town" scene (Unity's scene file): the town maps with their spawn points, doors and
// townspeople, and the objects the player clicks (map, bazaar).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void TownScene () {
		GameObject town = Build.Obj("Town");
		TownManager tm = town.AddComponent<TownManager>();
		GameObject fade = Canvas("BlackFadeIn", town);
		fade.AddComponent<Image>().color = Color.black;
		tm.blackFadeIn = fade.AddComponent<Animator>();
		fade.SetActive(false);
		Build.Wire(tm);

		// The maps in the order SetTownMap reads townMap, each 20 units above the last so that no door of
		// the next map is near where the party stood; Ranalong's doors to its rooms and the rooms stand at
		// the x where Door.DoorClicked puts the camera.
		TownMap[] order = { TownMap.EternalFarmland, TownMap.TravelersRoad, TownMap.Ranalong, TownMap.ImperialPalace, TownMap.BellyOfTheBeast };
		float[] spawnX = { 0, 0, 0, -46, 40 };
		foreach (TownMap m in order) {
			int i = tm.townMap.Count;
			GameObject map = Build.Obj(m.ToString(), town, new Vector3(0, 20 * i, 0));
			Build.Obj("NormalSpawn", map, new Vector3(spawnX[i], 20 * i, 0)).tag = "NormalSpawn";
			Build.Obj("GlobeSpawn", map, new Vector3(spawnX[i] + 5, 20 * i, 0)).tag = "GlobeSpawn";
			tm.townMap.Add(map);
			tm.townNPCs.Add(new TownNPCs { townMap = m, NPCObject = new GameObject[0] });
		}
		Door(tm, TownMap.EternalFarmland, TownMap.TravelersRoad, 12);
		Door(tm, TownMap.TravelersRoad, TownMap.EternalFarmland, -10);
		Door(tm, TownMap.TravelersRoad, TownMap.Ranalong, 12);
		Door(tm, TownMap.Ranalong, TownMap.TravelersRoad, -10);
		Door(tm, TownMap.Ranalong, TownMap.BellyOfTheBeast, 50);
		Door(tm, TownMap.Ranalong, TownMap.ImperialPalace, 109);
		Door(tm, TownMap.ImperialPalace, TownMap.Ranalong, -50, true);
		Door(tm, TownMap.BellyOfTheBeast, TownMap.Ranalong, 36, true);
		foreach (GameObject map in tm.townMap) map.SetActive(false);
		Townspeople(tm);
		TownBazaar(tm);
		TownMapObject(tm);
		Ambience(town);
	}

	static GameObject MapOf (TownManager tm, TownMap m) { return tm.townMap[tm.townNPCs.FindIndex(n => n.townMap == m)]; }

	/// <summary>A door in map to the map "to": its world canvas (faded out) is the button the player clicks,
	/// named after the map it opens, e.g. "RanalongDoor"; a room's door leads back to where the party came in.</summary>
	static void Door (TownManager tm, TownMap map, TownMap to, float x, bool isMiniRoom = false) {
		GameObject go = Build.Obj(to + "Door", MapOf(tm, map), true);
		go.transform.position = new Vector3(x, go.transform.parent.position.y, 0);
		go.AddComponent<Canvas>();
		Door door = Build.Add<Door>(go);
		door.townMap = to;
		door.isMiniRoom = isMiniRoom;
		door.cg.alpha = 0f;
		go.AddComponent<Image>();
		go.AddComponent<Button>().onClick.AddPersistentListener(door, "DoorClicked");
		Build.Label(go, "DoorSign", GameManager.Instance.formalMapName(to));
	}
}
