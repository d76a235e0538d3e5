// The host's "Battle", "Victory" and "Defeat" scenes (Unity's scene files).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The height of the battle ground, inside the camera's battle window.</summary>
	const float GroundY = 5.5f;

	/// <summary>The battle: the maps (in BattleMap order) with their waves, the grid with the party's
	/// homes and the enemy places, the spawner, the skills' buffs and the battle canvas.</summary>
	static void BattleScene () {
		GameObject battle = Build.Obj("Battle");
		BattleManager bm = battle.AddComponent<BattleManager>();
		WaveManager wm = battle.AddComponent<WaveManager>();
		battle.AddComponent<Spawner>();
		battle.AddComponent<SkillsManager>().skillBuffs.Add(new SkillsManager.SkillBuff { skillName = "meteorite",
			buff = new Buff { buffType = BuffType.burn, effectType = EffectType.DamagePerTurn, icon = "Buffs/Burn", duration = 2, damage = 4 } });

		string[] maps = Enum.GetNames(typeof(BattleMap));
		bm.battleMaps = new GameObject[maps.Length];
		for (int i = 0; i < maps.Length; i++) {
			bm.battleMaps[i] = Build.Obj(maps[i], battle);
			List<Wave> waves = (List<Wave>)typeof(WaveManager).GetFields().First(f => f.Name.StartsWith(maps[i])).GetValue(wm);
			GameObject map = bm.battleMaps[i];
			Data.Waves((BattleMap)i, () => {
				Wave wave = Build.Obj("Wave" + (waves.Count + 1), map, new Vector3(waves.Count * 30f, GroundY, 0f)).AddComponent<Wave>();
				waves.Add(wave);
				return wave;
			});
			bm.battleMaps[i].SetActive(false);
		}
		Grid(battle);

		GameObject ui = Canvas("BattleCanvas", null);
		ui.AddComponent<CanvasGroup>();
		ui.AddComponent<Animator>();
		BattleCanvas canvas = ui.AddComponent<BattleCanvas>();
		canvas.currentWavePermanent = Build.Label(ui, "Wave");
		canvas.currentWaveFlyBy = Build.Label(ui, "WaveBanner");
		canvas.circleSet = Build.Obj("Circles", ui);
		Build.Wire(canvas);
		Build.Button(ui, "Leave", canvas, "leaveButton");
	}

	/// <summary>The grid stands 8.5 right of its wave (BattleGrid.moveGrid); the party's homes are round its
	/// center, the enemies' places on each side: on the right the even places are the front row, on the
	/// left the odd ones (BattleGrid.isEnemyBlocking); a medium place covers two small ones, a big one four
	/// or all (BattleGrid.getAndMarkNextPosition).</summary>
	static void Grid (GameObject battle) {
		GameObject g = Build.Obj("BattleGrid", battle, new Vector3(8.5f, GroundY, 0f));
		BattleGrid grid = g.AddComponent<BattleGrid>();
		Vector3 center = new Vector3(-8.5f, 0f, 0f);
		grid.centerPosition = Place(g, "Center", center);
		Vector3[] homes = { new Vector3(-1.5f, 1f, 0f), new Vector3(1.5f, 1f, 0f), new Vector3(-1.5f, -1.5f, 0f), new Vector3(1.5f, -1.5f, 0f) };
		for (int i = 0; i < 4; i++) grid.homePositions.Add(Place(g, "Home" + i, center + homes[i]));
		foreach (int side in new[] { -1, 1 }) {
			string s = side < 0 ? "Left" : "Right";
			Func<int, float> x = i => side * (4f + 1.5f * (side > 0 ? i % 2 : 1 - i % 2));
			List<GameObject> small = side < 0 ? grid.leftSmallPositions : grid.rightSmallPositions;
			List<GameObject> medium = side < 0 ? grid.leftMediumPositions : grid.rightMediumPositions;
			List<GameObject> big = side < 0 ? grid.leftBigPositions : grid.rightBigPositions;
			for (int i = 0; i < 8; i++) small.Add(Place(g, s + "Small" + i, center + new Vector3(x(i), 1.8f - 1.2f * (i / 2), 0f)));
			for (int i = 0; i < 4; i++) medium.Add(Place(g, s + "Medium" + i, center + new Vector3(x(i), i < 2 ? 1.2f : -1.2f, 0f)));
			big.Add(Place(g, s + "Big0", center + new Vector3(side * 4.75f, 1.2f, 0f)));
			big.Add(Place(g, s + "Big1", center + new Vector3(side * 4.75f, 0f, 0f)));
		}
	}
	static GameObject Place (GameObject parent, string name, Vector3 local) {
		GameObject go = Build.Obj(name, parent);
		go.transform.localPosition = local;
		return go;
	}

	static void VictoryScene () { AfterBattle("Victory!", true); }
	static void DefeatScene () { AfterBattle("Defeated...", false); }

	/// <summary>The screen after a battle: the dropped items come out at the spawner (ItemSpawner, from
	/// GameManager's load branch) and are picked up by click (VictoryManager); Close goes to Town, Replay
	/// fights the same map again.</summary>
	static void AfterBattle (string title, bool replay) {
		GameObject root = Build.Obj("AfterBattle");
		VictoryManager vm = root.AddComponent<VictoryManager>();
		Build.Add<ItemSpawner>(root).spawnerLocation.transform.position = new Vector3(-7f, 6.5f, 0f);
		GameObject ui = Canvas("AfterBattleCanvas", null);
		Build.Label(ui, "Title", title);
		Build.Button(ui, "Close", vm, "Close");
		if (replay) Build.Button(ui, "Replay", vm, "Replay");
	}
}

public static partial class Data {
	static void Enemies (EnemyManager enemies) {
		enemies.enemyIndex = new List<EnemyIndex> {
			new EnemyIndex { enemyName = "Tomato", id = 0 }, new EnemyIndex { enemyName = "Crow", id = 1 },
			new EnemyIndex { enemyName = "Scarecrow", id = 2 }, new EnemyIndex { enemyName = "Tomato King", id = 3 },
		};
	}

	static List<EnemySpawn> Spawns (params float[] idChance) {
		List<EnemySpawn> l = new List<EnemySpawn>();
		for (int i = 0; i < idChance.Length; i += 2) l.Add(new EnemySpawn { id = (int)idChance[i], chance = idChance[i + 1] });
		return l;
	}
	static void W (Wave w, int total, List<EnemySpawn> leftSmall = null, List<EnemySpawn> rightSmall = null, List<EnemySpawn> leftMedium = null,
		List<EnemySpawn> rightMedium = null, List<EnemySpawn> rightLarge = null, bool noRunning = false) {
		w.totalEnemiesAllowed = total; w.initialRunningDistance = 12; w.NoRunning = noRunning;
		w.leftSmall = leftSmall ?? Spawns(); w.rightSmall = rightSmall ?? Spawns(); w.leftMedium = leftMedium ?? Spawns();
		w.rightMedium = rightMedium ?? Spawns(); w.rightLarge = rightLarge ?? Spawns();
	}

	/// <summary>Each map's waves, made by next (ids of EnemyManager.enemyIndex with their chance, 0 to
	/// 100); a map without its own gets one wave of tomatoes.</summary>
	public static void Waves (BattleMap map, Func<Wave> next) {
		switch (map) {
			case BattleMap.TomatoBattlefield:
				W(next(), 3, rightSmall: Spawns(0, 100, 0, 100, 0, 50));
				W(next(), 2, leftSmall: Spawns(0, 100), rightMedium: Spawns(2, 100), noRunning: true);
				return;
			case BattleMap.RailroadJunction:
				W(next(), 3, rightSmall: Spawns(1, 100, 1, 100), rightMedium: Spawns(2, 60));
				W(next(), 1, rightLarge: Spawns(3, 100));
				return;
			case BattleMap.DeveloperTestArea:
				W(next(), 3, leftSmall: Spawns(0, 100), rightSmall: Spawns(0, 100, 1, 0));
				W(next(), 1, rightMedium: Spawns(2, 100));
				return;
		}
		W(next(), 2, rightSmall: Spawns(0, 100, 0, 100));
	}
}
