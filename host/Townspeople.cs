// The host's townspeople: their information (greetings, amity, menus), quests, shops and their
// objects in the town maps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void Townspeople (TownManager tm) { }
}

public static partial class Data {
	static void Townspeople (NPCManager npcs, InventoryManager inventory, QuestManager quests) { }
}
