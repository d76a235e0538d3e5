// The host's game data (what Unity's inspector holds on the managers): items, weapons, equipment,
// adventurers, enemies, quests and townspeople.
using System.Collections.Generic;
using UnityEngine;

public static partial class Data {
	/// <summary>The managers that hold the game's databases, filled.</summary>
	public static void Fill (GameObject managers) {
		// Each manager is a child of managers. inventory is made first because Townspeople
		// receives it.
		InventoryManager inventory = Build.Obj("InventoryManager", managers).AddComponent<InventoryManager>();
		inventory.itemsDB = Items();
		inventory.weaponsDB = Weapons();
		inventory.equipmentsDB = Equipments();
		AdventurerManager adventurers = Build.Obj("AdventurerManager", managers).AddComponent<AdventurerManager>();
		// Each default weapon ID is the index of a weapon in Weapons(): 0 is Wooden Sword for
		// Connor and 1 is Oak Staff for Zakira.
		adventurers.adventurerIndex = new List<AdventurerIndex> {
			new AdventurerIndex { adventurerType = AdventurerType.AdventureSeekerConnor, id = 0, defaultWeaponID = 0 },
			new AdventurerIndex { adventurerType = AdventurerType.SorceressZakira, id = 1, defaultWeaponID = 1 },
		};
		// Fills enemyIndex with names matching the enemy prefabs registered in Prefabs.Battle.
		Enemies(Build.Obj("EnemyManager", managers).AddComponent<EnemyManager>());
		NPCManager npcs = Build.Obj("NPCManager", managers).AddComponent<NPCManager>();
		// Sets the distances for dialogue (4) and for showing or hiding NPCs (12).
		npcs.NPCDialogueDistance = 4f; npcs.NPCShowHideDistance = 12f;
		// The QuestManager is created inline and is reachable here only through this call.
		Townspeople(npcs, inventory, Build.Obj("QuestManager", managers).AddComponent<QuestManager>());
		// Added with no data set here.
		Build.Obj("ConsumableItemManager", managers).AddComponent<ConsumableItemManager>();
	}

	/// <summary>
	/// Any stat not given stays 0, so Stat(def: 3) gives defence only and Stat(3, 6) gives attack 3
	/// to 6.
	/// </summary>
	static ItemStat Stat (float atkMin = 0, float atkMax = 0, float def = 0) { return new ItemStat { atkMin = atkMin, atkMax = atkMax, def = def }; }

	/// <summary>
	/// Each ID equals the item's position in the list. Enemy drops name these IDs: Tomato's
	/// Drop(basic, 2) and Crow's Drop(consumable, 0).
	/// </summary>
	static List<Item> Items () {
		return new List<Item> {
			new Item { ID = 0, name = "Red Potion", description = "Heals 50 HP", icon = "Items/RedPotion", itemType = ItemType.consumable, cost = 10, cooldown = 3, boostHP = 50 },
			new Item { ID = 1, name = "Blue Potion", description = "Restores 30 SP", icon = "Items/BluePotion", itemType = ItemType.consumable, cost = 12, cooldown = 3, boostMP = 30 },
			new Item { ID = 2, name = "Tomato", description = "A ripe tomato", icon = "Items/Tomato", itemType = ItemType.basic, cost = 5 },
		};
	}
	/// <summary>
	/// IDs run 0 to 6 in list order. Only the shield uses weapon2; the rest use weapon1.
	/// </summary>
	static List<Weapon> Weapons () {
		return new List<Weapon> {
			new Weapon { ID = 0, name = "Wooden Sword", description = "A training sword", icon = "Weapons/WoodenSword", cost = 20, slotType = SlotType.weapon1, weaponType = WeaponType.onehander, itemStat = Stat(3, 6) },
			new Weapon { ID = 1, name = "Oak Staff", description = "A plain staff", icon = "Weapons/OakStaff", cost = 25, slotType = SlotType.weapon1, weaponType = WeaponType.rod, itemStat = Stat(2, 5) },
			new Weapon { ID = 2, name = "Iron Sword", description = "A sharp sword", icon = "Weapons/IronSword", cost = 60, slotType = SlotType.weapon1, weaponType = WeaponType.onehander, itemStat = Stat(8, 12) },
			// 3 to 6: the rest of the developer panel's Add Items set
			new Weapon { ID = 3, name = "Bronze Axe", description = "A heavy axe", icon = "Weapons/BronzeAxe", cost = 45, slotType = SlotType.weapon1, weaponType = WeaponType.twohander, itemStat = Stat(6, 10) },
			new Weapon { ID = 4, name = "Wooden Shield", description = "A round shield", icon = "Weapons/WoodenShield", cost = 30, slotType = SlotType.weapon2, weaponType = WeaponType.shield, itemStat = Stat(def: 3) },
			new Weapon { ID = 5, name = "Iron Claw", description = "Sharp claws", icon = "Weapons/IronClaw", cost = 40, slotType = SlotType.weapon1, weaponType = WeaponType.claw, itemStat = Stat(5, 9) },
			new Weapon { ID = 6, name = "Old Pistol", description = "It still fires", icon = "Weapons/OldPistol", cost = 70, slotType = SlotType.weapon1, weaponType = WeaponType.pistol, itemStat = Stat(7, 11) },
		};
	}
	/// <summary>
	/// IDs run 0 to 7 in list order. Leather Cap and Iron Helmet both use the head slot, and
	/// Leather Vest (ID 1) is the Tomato King's drop.
	/// </summary>
	static List<Equipment> Equipments () {
		return new List<Equipment> {
			new Equipment { ID = 0, name = "Leather Cap", description = "A simple cap", icon = "Equipment/LeatherCap", cost = 15, slotType = SlotType.head, equipmentType = EquipmentType.hat, itemstat = Stat(def: 2) },
			new Equipment { ID = 1, name = "Leather Vest", description = "A simple vest", icon = "Equipment/LeatherVest", cost = 30, slotType = SlotType.body, equipmentType = EquipmentType.lightarmor, itemstat = Stat(def: 4) },
			// 2 to 7: the rest of the developer panel's Add Items set
			new Equipment { ID = 2, name = "Cloth Gloves", description = "Warm gloves", icon = "Equipment/ClothGloves", cost = 10, slotType = SlotType.hands, equipmentType = EquipmentType.handarmor, itemstat = Stat(def: 1) },
			new Equipment { ID = 3, name = "Leather Boots", description = "Sturdy boots", icon = "Equipment/LeatherBoots", cost = 20, slotType = SlotType.legs, equipmentType = EquipmentType.legarmor, itemstat = Stat(def: 2) },
			new Equipment { ID = 4, name = "Copper Ring", description = "A plain ring", icon = "Equipment/CopperRing", cost = 25, slotType = SlotType.ring, equipmentType = EquipmentType.ring, itemstat = Stat(def: 1) },
			new Equipment { ID = 5, name = "Bone Necklace", description = "A charm", icon = "Equipment/BoneNecklace", cost = 25, slotType = SlotType.necklace, equipmentType = EquipmentType.necklace, itemstat = Stat(def: 1) },
			new Equipment { ID = 6, name = "Rope Belt", description = "Holds things up", icon = "Equipment/RopeBelt", cost = 5, slotType = SlotType.belt, equipmentType = EquipmentType.belt, itemstat = Stat(def: 1) },
			new Equipment { ID = 7, name = "Iron Helmet", description = "A dented helmet", icon = "Equipment/IronHelmet", cost = 50, slotType = SlotType.head, equipmentType = EquipmentType.helmet, itemstat = Stat(def: 3) },
		};
	}
}
