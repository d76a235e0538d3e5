// The host's "Map" scene (Unity's scene file): the world map with its nodes, and the map object in Town.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>MapManager with the "Battle" preloader, a node per map (MapNodePreRequisite with its
	/// "new" mark; battle nodes call loadBattle, town nodes loadTown) and Close.</summary>
	static void MapScene () {
		GameObject map = Canvas("WorldMap", null);
		MapManager mm = map.AddComponent<MapManager>();
		mm.preloader = map.AddComponent<PreloadSingleScene>();
		mm.preloader.preloadSceneName = "Battle";
		GameObject nodes = Build.Obj("Nodes", map);
		mm.turnOffDuringLoad = new[] { nodes };
		MapNode(nodes, mm, "TomatoBattlefield", "Tomato Battlefield", n => n.thisBattleMap = BattleMap.TomatoBattlefield);
		MapNode(nodes, mm, "RailroadJunction", "Railroad Junction", n => { n.thisBattleMap = BattleMap.RailroadJunction; n.usePrereqMapComplete = true; n.prereqMapComplete = BattleMap.TomatoBattlefield; });
		MapNode(nodes, mm, "BlueberryGardens", "Blueberry Gardens", n => { n.thisBattleMap = BattleMap.BlueberryGardens; n.prereqAdventurerLevel = 5; });
		MapNode(nodes, mm, "EternalFarmlands", "Eternal Farmland", n => { n.isBattle = false; n.alwaysUnlocked = true; });
		MapNode(nodes, mm, "Ranalong", "Ranalong", n => { n.isBattle = false; n.alwaysUnlocked = true; });
		Build.Button(map, "Close", mm, "Close");
	}
	static void MapNode (GameObject nodes, MapManager mm, string name, string label, Action<MapNodePreRequisite> set) {
		Button b = Build.Button(nodes, name, null, null);
		b.GetComponentInChildren<Text>().text = label;
		MapNodePreRequisite node = Build.Add<MapNodePreRequisite>(b.gameObject);
		node.newPopUp.AddComponent<Text>().text = "New!";
		set(node);
		b.onClick.AddPersistentListener(mm, node.isBattle ? "loadBattle" : "loadTown", name);
	}

	/// <summary>The globe a player clicks to open the world map, beside the GlobeSpawn of each outdoor town map.</summary>
	static void TownMapObject (TownManager tm) {
		for (int i = 0; i < 3; i++) {
			GameObject globe = Build.Obj("WorldMap", tm.townMap[i], tm.townMap[i].transform.Find("GlobeSpawn").position + new Vector3(1f, 2f, 0f));
			globe.AddComponent<BoxCollider>();
			globe.AddComponent<ClickableMap>();
		}
	}
}
