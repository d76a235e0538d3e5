// The host's prefabs (Unity's prefab files under Resources): built outside the scene and registered by
// their Resources path. Skeleton data is art, so each gets a plain one: animation names, lengths and
// the "hit" event of the attacks.
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {
	public static void Register () {
		Adventurer("Adventure Seeker Connor", AdventurerType.AdventureSeekerConnor, hp: 120, mp: 40, atk: 8, def: 3, ranged: false,
			skill: new Skill { ID = 0, name = "quick_strike", icon = "Skills/QuickStrike", customAnimation = Animation.quick_strike, cost = 10, cooldown = 2, isOwned = true });
		Adventurer("Sorceress Zakira", AdventurerType.SorceressZakira, hp: 90, mp: 80, atk: 10, def: 2, ranged: true,
			skill: new Skill { ID = 1, name = "meteorite", icon = "Skills/Meteorite", customAnimation = Animation.meteorite, cost = 20, cooldown = 3, isOwned = true,
				isRanged = true, ranged = true, animationDelay = 0.4f, finishedDelay = 1f });
	}

	/// <summary>Plain skeleton data: each animation name with its length; attacks and skills hit halfway.</summary>
	public static SkeletonAnimation Skeleton (GameObject go, params string[] animations) {
		SkeletonAnimation sa = go.AddComponent<SkeletonAnimation>();
		foreach (string a in animations) {
			bool hits = a.StartsWith("attack") || a == "meteorite" || a == "quick_strike";
			float length = a.StartsWith("idle") || a.StartsWith("run") ? 1f : 0.8f;
			sa.skeleton.Data.Animations.Add(hits ? new Spine.Animation(a, length, new EventData("hit", length / 2)) : new Spine.Animation(a, length));
		}
		return sa;
	}

	static GameObject Adventurer (string name, AdventurerType type, float hp, float mp, float atk, float def, bool ranged, Skill skill) {
		return Build.Prefab(name, () => {
			GameObject go = Build.Obj(name);
			go.tag = "Adventurer";
			go.AddComponent<MeshRenderer>();
			Skeleton(go, "idle", "run1", "hit", "death", "attack1", "potion", "victory", "meteorite", "quick_strike");
			go.AddComponent<BoxCollider>();
			go.AddComponent<BoxCollider2D>();
			Build.Add<AdventurerController>(go);
			go.AddComponent<AdventurerSmoothFollow>().enabled = false;
			go.AddComponent<LeadingAdventurer>().enabled = false;
			Adventurer a = Build.Add<Adventurer>(go);
			a.formalName = name;
			a.adventurerType = type;
			a.baseStats = new Stats { hp = hp, hpMax = hp, mp = mp, mpMax = mp, atkMin = atk - 2, atkMax = atk + 2, def = def, crit = 5, walkOnSpeed = 5,
				xpLevel = 1, isRanged = ranged, hpPerLevelUp = 10, mpPerLevelUp = 5, accPerc = 1f, weaponType = ranged ? WeaponType.rod : WeaponType.onehander };
			a.currentStats = new Stats();
			a.activeSkills.Add(skill);
			a.selector.AddComponent<BoxCollider>();
			a.selector.AddComponent<SelectionBox>();
			return go;
		});
	}
}
