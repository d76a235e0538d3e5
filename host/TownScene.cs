// The host's "Town" scene (Unity's scene file): the town maps with their spawn points, doors and
// townspeople, and the objects the player clicks (map, bazaar).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void TownScene () {
		GameObject town = Build.Obj("Town");
		TownManager tm = Build.Add<TownManager>(town);
		string[] names = { "EternalFarmland", "TravelersRoad", "Ranalong", "BellyOfTheBeast", "ImperialPalace" };
		for (int i = 0; i < names.Length; i++) {
			GameObject map = Build.Obj(names[i], town, new Vector3(i * 100, 0, 0));
			Build.Obj("NormalSpawn", map, new Vector3(i * 100, 0, 0)).tag = "NormalSpawn";
			Build.Obj("GlobeSpawn", map, new Vector3(i * 100 + 5, 0, 0)).tag = "GlobeSpawn";
			tm.townMap.Add(map);
			tm.townNPCs.Add(new TownNPCs { townMap = (TownMap)i, NPCObject = new GameObject[0] });
			map.SetActive(false);
		}
		Townspeople(tm);
		TownBazaar(tm);
		TownMapObject(tm);
		Ambience(town);
	}
}
