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
		Adventurer("Adventure Seeker Connor", AdventurerType.AdventureSeekerConnor, hp: 120, mp: 40, atk: 8, def: 3, ranged: false);
		Adventurer("Sorceress Zakira", AdventurerType.SorceressZakira, hp: 90, mp: 80, atk: 10, def: 2, ranged: true);
		Battle();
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

	static GameObject Adventurer (string name, AdventurerType type, float hp, float mp, float atk, float def, bool ranged) {
		return Build.Prefab(name, () => {
			GameObject go = Build.Obj(name);
			go.tag = "Adventurer";
			go.AddComponent<MeshRenderer>();
			SkeletonAnimation sa = Skeleton(go, "idle", "run1", "hit", "death", "attack1", "potion", "victory", "meteorite", "quick_strike");
			// a ranged hero's blow is its projectile's (Adventurer.RangedAttackVisuals), so its attacks have no hit event
			if (ranged) sa.skeleton.Data.Animations.FindAll(an => an.Name.StartsWith("attack")).ForEach(an => an.Events.Clear());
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
			a.selector.AddComponent<BoxCollider>();
			a.selector.transform.localPosition = new Vector3(0f, 1.6f, 0f);
			a.selector.AddComponent<SelectionBox>();
			return go;
		});
	}
}
