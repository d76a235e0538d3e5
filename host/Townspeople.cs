// The host's townspeople: their information (greetings, amity, menus), quests, shops and their
// objects in the town maps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The townspeople of Eternal Farmland, each wandering between two waypoints; the merchant
	/// calls the party over (ForceTalk) the first time it comes near.</summary>
	static void Townspeople (TownManager tm) {
		// townMap[0] is Eternal Farmland in TownScene's order. Each townsperson stands at an
		// offset from the map's position: tom 8 right, rosa 8 left, marco 7 up, sam 8 down.
		GameObject map = tm.townMap[0];
		Vector3 home = map.transform.position;
		NPC tom = Townsperson(map, "Old Tom", home + new Vector3(8, 0, 0));
		NPC rosa = Townsperson(map, "Farmer Rosa", home + new Vector3(-8, 0, 0));
		NPC marco = Townsperson(map, "Merchant Marco", home + new Vector3(0, 7, 0));
		NPC sam = Townsperson(map, "Watchman Sam", home + new Vector3(0, -8, 0));
		// The trigger is a child of marco, 2 units below him, with a 4 by 2 trigger box. It names
		// marco as the one who calls the party over.
		GameObject trigger = Build.Obj("ForceTalk", marco.gameObject, marco.transform.position + new Vector3(0, -2, 0));
		BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
		box.isTrigger = true; box.size = new Vector2(4, 2);
		trigger.AddComponent<ForceTalk>().npc = marco;
		// TownScene has already added an empty entry for every map. If Eternal Farmland's entry
		// were missing, FindIndex would return -1 and the assignment would throw. The entry is
		// replaced whole with the four townspeople's objects.
		int i = tm.townNPCs.FindIndex(x => x.townMap == TownMap.EternalFarmland);
		tm.townNPCs[i] = new TownNPCs { townMap = TownMap.EternalFarmland, NPCObject = new[] { tom, rosa, marco, sam }.Select(n => n.gameObject).ToArray() };
	}

	static NPC Townsperson (GameObject map, string title, Vector3 at) {
		GameObject go = Build.Obj(title, map, at);
		go.layer = 9; // the townspeople's layer: they pass through each other (NPCController)
		go.AddComponent<MeshRenderer>();
		// None of these animation names starts with "attack", so Skeleton gives the townspeople no
		// hit event.
		Prefabs.Skeleton(go, "idle", "idle0", "run");
		NPCController walk = go.AddComponent<NPCController>();
		// The two waypoints lie 2.5 units either side of the start: tom, at x 8 from home, walks
		// between 5.5 and 10.5.
		walk.waypoints = new List<GameObject> { Build.Obj(title + " West", map, at + new Vector3(-2.5f, 0, 0)), Build.Obj(title + " East", map, at + new Vector3(2.5f, 0, 0)) };
		NPC npc = go.AddComponent<NPC>();
		npc.title = title;
		npc.parentMeshRenderer = go.GetComponent<MeshRenderer>();
		// The collider is added here and kept on the NPC in the same step.
		npc.parentBoxCollider = go.AddComponent<BoxCollider>();
		// The bubble point is 2.5 units above the townsperson, and the notifications canvas is a
		// child that moves with it.
		npc.SpeechBubbleLocation = Build.Obj("SpeechBubbleLocation", go, at + new Vector3(0, 2.5f, 0));
		npc.qnc = Build.Add<QuestNotificationsCanvas>(Canvas("QuestNotifications", go));
		return npc;
	}
}

public static partial class Data {
	static void Townspeople (NPCManager npcs, InventoryManager inventory, QuestManager quests) {
		Prefabs.Townspeople();
		// NPCname must match the title given to each townsperson object and the npcOwner strings
		// of the shops and quests below. Every person starts at amity 50, seen by day and by
		// night, unless the Set lambda changes that: tom is hidden at night and sam is hidden by
		// day.
		npcs.NPCInformation = new List<NPCInformation> {
			Build.Set(Person("Old Tom", "Village Elder", true, "Ah, my favourite young adventurer!", "Good day to you, traveller.", "What do you want now?"), p => p.showAtNight = false),
			Person("Farmer Rosa", "Farmer", false, "Welcome back, dear! The fields are greener with you around.", "Hello there! Mind the crows.", "Keep your boots off my crops."),
			Build.Set(Person("Merchant Marco", "Merchant", false, "My best customer! Take a look.", "Welcome! The finest goods in the farmland.", "Buy something or move along."), p => p.includeShop = true),
			Build.Set(Person("Watchman Sam", "Night Watch", false, "Evening, friend. All quiet.", "Stay in the light, stranger.", "Move along."), p => { p.showAtDay = false; p.showAtNight = true; }),
		};
		// The entries are tied to marco by the npcOwner string. The second item asks for amity 60,
		// above the starting 50.
		inventory.shopItems = new List<ShopItem> { new ShopItem { npcOwner = "Merchant Marco", id = 0 }, new ShopItem { npcOwner = "Merchant Marco", id = 1, requiredAmity = 60 } };
		inventory.shopWeapons = new List<ShopWeapon> { new ShopWeapon { npcOwner = "Merchant Marco", id = 0 } };
		inventory.shopEquipment = new List<ShopEquipment> { new ShopEquipment { npcOwner = "Merchant Marco", id = 0 } };

		// In the gossip talk, node 0 waits on two replies. The polite one goes to node 1 with +5
		// amity; the rude one ends the talk with -5. Node 1 has no next and no replies, so it is
		// final.
		Quest gossip = NewQuest(0, "Village Gossip", "Old Tom", QuestType.DialogueOnly, 1, "Hear the elder out.");
		gossip.startingConversation.Add(Node(0, "Have you heard about the wolves in the fields?", 0,
			Reply("Tell me more, please.", 1, 5), Reply("Not interested, old man.", 0, -5, true)));
		gossip.startingConversation.Add(Node(1, "They prowl at night. Keep your sword close, friend."));

		// told once (it completes), the sorceress joins the adventurers owned (NPCManager.GiveReceive)
		Quest sorceress = NewQuest(3, "The Sorceress", "Old Tom", QuestType.DialogueOnly, 1, "Meet the sorceress.");
		DialogueNode told = Node(0, "A sorceress, Zakira, asked after you. She waits at the campfire.");
		// This single node is final, because it has no next and no replies. It both unlocks the
		// sorceress and completes its quest.
		told.triggersUnlockAdventurer = told.triggersQuestComplete = true; told.adventurerUnlocked = AdventurerType.SorceressZakira;
		sorceress.startingConversation.Add(told);

		// she asks again once it is done (repeatable)
		Quest tomatoes = NewQuest(1, "Tomato Harvest", "Farmer Rosa", QuestType.ItemsToCollect, 1, "Rosa needs two ripe tomatoes.");
		tomatoes.repeatable = true;
		// requiredItems holds the same value twice, matching what the pay node takes back from the
		// player at 631.
		tomatoes.requiredItems.AddRange(new[] { 2, 2 });
		Offer(tomatoes, "The crows ate my tomatoes! Could you bring me two ripe ones?", "I'll find some.", "Bless you! Two ripe tomatoes, please.");
		During(tomatoes, "Any luck with those tomatoes, dear?", "Still no tomatoes?", "Where are my tomatoes?");
		// With next 1 and no replies, this node is not final and goes on to node 1. All of its
		// fields are set before it is added to the list.
		DialogueNode pay = Node(0, "My tomatoes! Take these for your trouble.", 1);
		pay.triggersTakeItemFromPlayer = true; pay.itemsFromPlayer.AddRange(new[] { 2, 2 });
		// Reward takes the node by ref so that its flags and amounts reach this local before the
		// Add below.
		Reward(ref pay, 100, 20);
		pay.itemsToPlayer.Add(new ItemDrop { ID = 0, itemType = ItemType.consumable, chances = 1f });
		tomatoes.completedConversation.Add(pay);
		tomatoes.completedConversation.Add(Node(1, "Come back any time!"));
		// Complete marks the last node added, "Come back any time!", so it must run after both
		// nodes are in the list.
		Complete(tomatoes);

		// a quest ID need not be its place in questDB
		Quest wolves = NewQuest(7, "Crow Trouble", "Farmer Rosa", QuestType.EnemiesToDefeat, 2, "Defeat two crows by the railroad.");
		// The prerequisite is questID 1, the tomato quest, not a place in questDB.
		wolves.prereqQuests.Add(1);
		wolves.requiredEnemies.AddRange(new[] { 1, 1 });
		Offer(wolves, "Crows are after my seeds. Would you chase off two of them?", "Consider it done.", "Thank you! Be careful out there.");
		During(wolves, "How goes the hunt, dear?", "The crows are still about.", "My seeds are still in danger!");
		DialogueNode sword = Node(0, "The crows are gone! This sword served my husband well.", 1);
		Reward(ref sword, 50, 50);
		sword.weaponsToPlayer.Add(new ItemDrop { ID = 2, itemType = ItemType.weapon, chances = 1f });
		wolves.completedConversation.Add(sword);
		wolves.completedConversation.Add(Node(1, "Farewell, hero."));
		Complete(wolves);

		// The positions here are 0 to 3, while the IDs are 0, 1, 7 and 3.
		quests.questDB = new List<Quest> { gossip, tomatoes, wolves, sorceress };
	}

	static NPCInformation Person (string name, string profession, bool talks, string friendly, string neutral, string triggered) {
		// Each person gets three greetings, one for each of the friendly, neutral and triggered
		// amity levels.
		return new NPCInformation { NPCname = name, NPCProfession = profession, amity = 50, showAtDay = true, showAtNight = true, includeTalk = talks,
			greetings = new List<NPCGreeting> { new NPCGreeting { amityLevel = amityLevel.friendly, greeting = friendly },
				new NPCGreeting { amityLevel = amityLevel.neutral, greeting = neutral }, new NPCGreeting { amityLevel = amityLevel.triggered, greeting = triggered } } };
	}

	static Quest NewQuest (int id, string title, string owner, QuestType type, int difficulty, string tip) {
		// Every list starts empty rather than null, so the callers above can Add to any of them
		// directly; prereqAmityMax is 100.
		return new Quest { questID = id, questTitle = title, npcOwner = owner, questType = type, questDifficulty = difficulty, questTip = tip, prereqAmityMax = 100,
			prereqSlotsAvailable = new List<int>(), prereqItems = new List<int>(), prereqWeapons = new List<int>(), prereqEquipment = new List<int>(),
			prereqEnemies = new List<int>(), prereqMapsCompleted = new List<string>(), prereqNpcTalkedTo = new List<string>(), prereqQuests = new List<int>(),
			requiredItems = new List<int>(), requiredWeapons = new List<int>(), requiredEquipment = new List<int>(), requiredEnemies = new List<int>(),
			requiredMapsCompleted = new List<BattleMap>(), requiredNpcTalkedTo = new List<string>(),
			startingConversation = new List<DialogueNode>(), duringQuestConversation = new List<DialogueNode>(), completedConversation = new List<DialogueNode>(),
			rewardedItems = new List<int>(), rewardedWeapons = new List<int>(), rewardedEquipment = new List<int>() };
	}

	/// <summary>A node; without replies it goes on to next, or ends the talk when next is -1.</summary>
	static DialogueNode Node (int id, string message, int next = -1, params Response[] replies) {
		// Node(1, text) gives isFinal true and nextNodeID 0, because Math.Max(-1, 0) is 0. Node(0,
		// ask, 0, replies) is not final, and neither is a node with replies whose next is -1.
		return new DialogueNode { nodeID = id, message = message, isFinal = next < 0 && replies.Length == 0, nextNodeID = Math.Max(next, 0), responses = replies.ToList(),
			itemsToPlayer = new List<ItemDrop>(), weaponsToPlayer = new List<ItemDrop>(), equipmentToPlayer = new List<ItemDrop>(),
			itemsFromPlayer = new List<int>(), weaponsFromPlayer = new List<int>(), equipmentFromPlayer = new List<int>() };
	}
	static Response Reply (string message, int next, int amity = 0, bool final = false) {
		// A reply ends the talk only when final is passed as true, as the refusals in gossip and
		// Offer do.
		return new Response { message = message, nextNodeID = next, amityChange = amity, isFinal = final };
	}

	/// <summary>The asking node with a yes and a final no; the yes node accepts the quest.</summary>
	static void Offer (Quest q, string ask, string yes, string thanks) {
		// Node 0 asks with two replies: yes goes to node 1, and the final "Sorry, not now." ends
		// the talk with no amity change. Node 1 has no next and no replies, so it is final, and it
		// starts the quest.
		q.startingConversation.Add(Node(0, ask, 0, Reply(yes, 1), Reply("Sorry, not now.", 0, 0, true)));
		DialogueNode accept = Node(1, thanks);
		accept.triggersQuest = true;
		q.startingConversation.Add(accept);
	}
	static void During (Quest q, string friendly, string neutral, string triggered) {
		// All three nodes have ID 0 and are final; only their amity field tells them apart.
		foreach (var line in new[] { (amityLevel.friendly, friendly), (amityLevel.neutral, neutral), (amityLevel.triggered, triggered) }) {
			DialogueNode n = Node(0, line.Item2);
			n.amity = line.Item1;
			q.duringQuestConversation.Add(n);
		}
	}
	static void Reward (ref DialogueNode n, int pesos, int xp) {
		// The gift flag is set here, while the items and weapons themselves are added by the
		// caller after Reward returns.
		n.triggersGiftToPlayer = n.triggersPesosToPlayer = n.triggersXPToPlayer = true;
		n.pesosToPlayer = pesos; n.xpToPlayer = xp;
	}
	/// <summary>The last node of the completed conversation counts the quest done.</summary>
	static void Complete (Quest q) {
		int last = q.completedConversation.Count - 1;
		// The last node is read, changed and written back into the list, so the flag is stored
		// whether or not DialogueNode is a value type. An empty completedConversation gives last
		// as -1 and the index throws.
		DialogueNode n = q.completedConversation[last];
		n.triggersQuestComplete = true;
		q.completedConversation[last] = n;
	}
}
