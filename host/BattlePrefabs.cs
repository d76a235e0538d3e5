// The host's battle prefabs (Unity's prefab files under Resources): the enemies, the battle menus,
// the floating numbers and effects, and the heroes' battle skills.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {
	/// <summary>
	/// Registers every battle prefab under its Resources path. AddSkill loads the two adventurer
	/// prefabs by name, so those must already be registered before this runs; otherwise
	/// Resources.Load gives null and GetComponent throws.
	/// </summary>
	static void Battle () {
		// Through Enemy, atk 8 becomes an attack range of 6 to 10, xp 100 becomes drops of 100 to
		// 120, and pesos 5 becomes 5 to 10. The drop is basic item 2 ("Tomato" in Data.Items) at
		// the default chance of 1.
		Enemy("Tomato", EnemySize.small, hp: 24, atk: 8, def: 1, xp: 100, pesos: 5, e => e.itemDrops.Add(Drop(ItemType.basic, 2)));
		// Enemy sets projectilePrefabName to empty before it calls this action, so "Feather" (the
		// projectile prefab registered below) overrides it. The drop is consumable 0 (Red Potion)
		// at chance 0.3.
		Enemy("Crow", EnemySize.small, hp: 18, atk: 7, def: 0, xp: 80, pesos: 4, e => { e.baseStats.isRanged = true; e.projectilePrefabName = "Feather"; e.itemDrops.Add(Drop(ItemType.consumable, 0, 0.3f)); });
		// Drops weapon 0 (Wooden Sword in Data.Weapons).
		Enemy("Scarecrow", EnemySize.medium, hp: 50, atk: 10, def: 2, xp: 250, pesos: 15, e => e.weaponDrops.Add(Drop(ItemType.weapon, 0)));
		// Drops equipment 1 (Leather Vest in Data.Equipments).
		Enemy("Tomato King", EnemySize.large, hp: 120, atk: 13, def: 3, xp: 600, pesos: 60, e => { e.enemyType = EnemyType.boss; e.equipmentDrops.Add(Drop(ItemType.equipment, 1)); });

		// the heroes' first skills: Zakira's meteorite (ranged, may burn), Connor's quick strike
		AddSkill("Sorceress Zakira", new Skill { ID = 0, name = "meteorite", icon = "Meteorite", isRanged = true, ranged = true, cooldown = 2, cost = 20,
			animationDelay = 0.3f, finishedDelay = 1.5f, percentBuff = 0.5f, effectPercent = 1.5f, customAnimation = Animation.meteorite, isOwned = true });
		// Sets no ranged flags or delays, so those keep the Skill defaults.
		AddSkill("Adventure Seeker Connor", new Skill { ID = 1, name = "quick_strike", icon = "Quick Strike", cooldown = 1, cost = 10,
			effectPercent = 1.5f, customAnimation = Animation.quick_strike, isOwned = true });

		// The two choices are world-space BoxColliders, not UI buttons, so they are clicked as
		// world objects.
		Build.Prefab("Actions", () => {
			GameObject go = Build.Obj("Actions");
			go.tag = "SingleInstanceMenu";
			go.AddComponent<Animator>();
			ActionsMenu menu = go.AddComponent<ActionsMenu>();
			menu.attackBC = MenuBox(go, "Attack", new Vector3(-3.9f, 0.2f, -1f));
			menu.skillBC = MenuBox(go, "Skill", new Vector3(-3.9f, -0.8f, -1f));
			// Wire fills only empty engine-typed fields, so attackBC and skillBC keep the boxes
			// set just above.
			Build.Wire(menu);
			return go;
		});
		// Each notice canvas destroys itself after the given seconds: 2 here, 3 for level up.
		Notice("FrontRowEnemyFirstCanvas", "Defeat the front row first!", 2f);
		Notice("LevelUpCanvas", "Level Up!", 3f);

		// Builds five buttons. Button i calls skillPressed(i) and is stored in the field
		// battleSkillButton0 to battleSkillButton4, found by reflection. A missing field name
		// makes GetField return null and SetValue throw.
		Build.Prefab("BattleSkillsCanvas", () => {
			GameObject go = Scenes.Canvas("BattleSkillsCanvas", null);
			go.AddComponent<Animator>();
			BattleSkillCanvas bsc = go.AddComponent<BattleSkillCanvas>();
			bsc.normal = Color.white; bsc.disabled = Color.grey;
			for (int i = 0; i < 5; i++) {
				GameObject b = Build.Obj("SkillButton" + i, go, true);
				b.AddComponent<Image>();
				b.AddComponent<Button>().onClick.AddPersistentListener(bsc, "skillPressed", i);
				typeof(BattleSkillCanvas).GetField("battleSkillButton" + i).SetValue(bsc, Build.Add<BattleSkillButton>(b));
			}
			// Runs after the loop, so the five button fields are already set and are skipped.
			Build.Wire(bsc);
			return go;
		});

		// The consumables container starts at alpha 0. The Items and Skills buttons call ItemClick
		// and SkillsClick on the same component.
		Build.Prefab("AdventurerActions", () => {
			GameObject go = Scenes.Canvas("AdventurerActions", null);
			AdventurerActions aa = go.AddComponent<AdventurerActions>();
			aa.consumableItemContainer = Build.Obj("Consumables", go);
			aa.consumableItemCG = aa.consumableItemContainer.AddComponent<CanvasGroup>();
			aa.consumableItemCG.alpha = 0f;
			aa.itemSkillsSection = Build.Obj("ItemSkills", go);
			Build.Button(aa.itemSkillsSection, "Items", aa, "ItemClick");
			Build.Button(aa.itemSkillsSection, "Skills", aa, "SkillsClick");
			return go;
		});
		// Builds the same slot twice; only the closer variant gets isCloser and a "Close" label.
		Slot("ConsumableSlot", false);
		Slot("ConsumableSlotClose", true);

		// Each foreach iteration has its own color variable, so each closure builds its prefab
		// under its own name.
		foreach (string color in new[] { "RedText", "GreenText", "BlueText", "YellowText" })
			Build.Prefab(color, () => {
				GameObject go = Scenes.Canvas(color, null);
				go.AddComponent<CanvasGroup>();
				// Add wires FloatingText first, so critical already refers to a child object when
				// its text is set.
				Build.Add<FloatingText>(go).critical.text = "Critical!";
				Timer(go, 1.5f);
				return go;
			});
		// The filled child comes from Wire through Add. It gets the "*" label and starts inactive,
		// so only the "o" shows.
		Build.Prefab("CircleMarker", () => {
			GameObject go = Build.Obj("CircleMarker", null, true);
			Build.Label(go, "Circle", "o");
			MapCircle circle = Build.Add<MapCircle>(go);
			Build.Label(circle.filled, "Filled", "*");
			circle.filled.SetActive(false);
			return go;
		});
		Build.Prefab("BuffIcon", () => Build.Add<BuffIcon>(Build.Obj("BuffIcon", null, true)).gameObject);

		foreach (string effect in new[] { "HitEffect", "Blood", "Death", "meteorite" })
			Build.Prefab(effect, () => Timer(Build.Obj(effect), 1f));
		foreach (string projectile in new[] { "Fireball", "Feather" })
			Build.Prefab(projectile, () => Build.Set(Build.Obj(projectile).AddComponent<ProjectileMoveAndExplode>(), p => p.speed = 2f).gameObject);

		Build.Prefab("ItemPickup", () => {
			GameObject go = Build.Obj("ItemPickup");
			go.tag = "ItemPickup";
			go.AddComponent<BoxCollider>();
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<ItemPickup>();
			return go;
		});
	}

	/// <summary>
	/// The chance defaults to 1 when the caller gives none.
	/// </summary>
	static ItemDrop Drop (ItemType type, int id, float chance = 1f) { return new ItemDrop { ID = id, itemType = type, chances = chance }; }
	/// <summary>
	/// Returns the same object, so it can be the last step of a prefab builder.
	/// </summary>
	static GameObject Timer (GameObject go, float seconds) {
		DisableDestroyOnTimer t = go.AddComponent<DisableDestroyOnTimer>();
		t.options = DisableDestroyOnTimer.Options.destroy; t.timer = seconds;
		return go;
	}
	static void AddSkill (string adventurer, Skill skill) {
		((GameObject)Resources.Load(adventurer)).GetComponent<Adventurer>().activeSkills.Add(skill);
	}
	/// <summary>
	/// A child at the given local position with a text label and a 1.4 by 0.8 collider.
	/// </summary>
	static BoxCollider MenuBox (GameObject menu, string name, Vector3 local) {
		GameObject go = Build.Obj(name, menu);
		go.transform.localPosition = local;
		Build.Label(go, "Text", name);
		BoxCollider bc = go.AddComponent<BoxCollider>();
		bc.size = new Vector3(1.4f, 0.8f, 1f);
		return bc;
	}
	static void Notice (string path, string text, float seconds) {
		Build.Prefab(path, () => {
			GameObject go = Scenes.Canvas(path, null);
			Build.Label(go, "Message", text);
			return Timer(go, seconds);
		});
	}
	/// <summary>
	/// The button's onClick calls OnClick on the slot, which tells the two variants apart by
	/// isCloser.
	/// </summary>
	static void Slot (string path, bool closer) {
		Build.Prefab(path, () => {
			GameObject go = Build.Obj(path, null, true);
			go.AddComponent<Image>();
			SimpleInventorySlot slot = go.AddComponent<SimpleInventorySlot>();
			slot.isCloser = closer;
			go.AddComponent<Button>().onClick.AddPersistentListener(slot, "OnClick");
			if (closer) Build.Label(go, "Text", "Close");
			Build.Wire(slot);
			return go;
		});
	}

	/// <summary>An enemy: its stats and drops, the Spine skeleton, the life bar canvas, the buff panel and
	/// the box the player clicks.</summary>
	static void Enemy (string name, EnemySize size, float hp, float atk, float def, float xp, float pesos, Action<Enemy> more) {
		// Steps run in order: collider, skeleton, Enemy stats, controller, life bar, buff panel,
		// then the per-enemy action.
		Build.Prefab(name, () => {
			GameObject go = Build.Obj(name);
			go.tag = "Enemy";
			// small is 1.2 by 1.1 and medium is 1.4 by 2.2. Any other size, such as large, gets
			// 2.8 by 2.2.
			go.AddComponent<BoxCollider>().size = size == EnemySize.small ? new Vector3(1.2f, 1.1f, 1f) : size == EnemySize.medium ? new Vector3(1.4f, 2.2f, 1f) : new Vector3(2.8f, 2.2f, 1f);
			Skeleton(go, "idle", "run1", "run2", "hit", "death", "attack1");
			Enemy e = go.AddComponent<Enemy>();
			e.title = name; e.enemyCategory = name; e.enemySize = size;
			// Attack is atk plus or minus 2, and hp starts at hpMax.
			e.baseStats = new Stats { hp = hp, hpMax = hp, atkMin = atk - 2, atkMax = atk + 2, def = def, crit = 5, walkOnSpeed = 8, xpLevel = 1 };
			e.currentStats = new Stats();
			// Drops range from xp to xp × 1.2 and from pesos to pesos × 2; for example, pesos 60
			// gives 60 to 120.
			e.xpDropsMin = xp; e.xpDropsMax = xp * 1.2f; e.pesoDropsMin = pesos; e.pesoDropsMax = pesos * 2f;
			e.projectilePrefabName = string.Empty;
			Build.Add<EnemyController>(go);
			// The life bar sits 1.5 above the enemy.
			GameObject bar = Scenes.Canvas("EnemyCanvas", go);
			bar.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			EnemyCanvas ec = bar.AddComponent<EnemyCanvas>();
			ec.enemy = e; ec.LifebarParentObject = bar;
			ec.filledImageFollower = Build.Add<FilledImageFollower>(Build.Obj("HPFollower", bar));
			Build.Wire(ec);
			// Wire runs first so cg exists; the bar then starts invisible.
			ec.cg.alpha = 0f;
			BuffPanel bp = Build.Obj("BuffPanel", go, true).AddComponent<BuffPanel>();
			bp.entityType = EntityType.enemy; bp.parentEntity = go; bp.occupiedBuffIcons = new List<BuffIcon>();
			// Runs last so its per-enemy settings override the defaults set above.
			more(e);
			return go;
		});
	}
}
