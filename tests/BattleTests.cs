/*
 * End-to-end battle tests that drive the game through a Game host by clicks, keys and simulated
 * waits, then read the singletons and scene objects. Each test starts in town through Battle,
 * which seeds Random so its rolls repeat. It then waits for turns with NextHero or Ready and acts
 * through the menus with Attack or SkillMenu. Until polls in 0.1-second steps, and NextHero keeps
 * the hero it returned in the static last, so it can tell that hero's turn ended before it waits
 * for the next one.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using O = UnityEngine.Object;

public class BattleTests {
	static BattleManager BM { get { return BattleManager.Instance; } }
	/// <summary>
	/// Only objects tagged Enemy count, so an empty array is how the tests see a wave cleared, as
	/// ClearWave and the defeat test loop on it.
	/// </summary>
	static Enemy[] Enemies () { return O.FindObjectsOfType<Enemy>().Where(e => e.CompareTag("Enemy")).ToArray(); }
	static bool Left (Enemy e) { return BattleGrid.Instance.isLeftSide(e.battleGridPositionExact); }

	/// <summary>Town, then the battle of that map as the map node starts it, with the party given.</summary>
	static Game Battle (BattleMap map, int seed, bool zakira = false) {
		Game g = new Game();
		// The static last may still hold a hero from an earlier test; without this reset the first
		// NextHero would wait for that hero's selector to hide.
		last = null;
		g.Run("click ClickAnywhereToStart", "wait 0.5");
		if (zakira) { GameManager.Instance.addAdventurer(AdventurerPosition.one, "Sorceress Zakira"); g.Run("wait 2"); }
		// Seeding after the town steps means the battle's rolls start from the given seed,
		// whatever the town consumed.
		UnityEngine.Random.InitState(seed);
		GameManager.Instance.currentBattleMap = map;
		GameManager.Instance.CallLoadSceneNow("Battle", true);
		return g;
	}
	/// <summary>
	/// Runs up to seconds / 0.1 waits (300 for the default 30) and then asserts, so a condition
	/// that never comes fails the test instead of hanging it.
	/// </summary>
	static void Until (Game g, Func<bool> done, float seconds = 30f) {
		for (float t = 0; t < seconds && !done(); t += 0.1f) g.Run("wait 0.1");
		Assert.True(done());
	}
	/// <summary>Waits for the next hero's turn: its selector shows and every enemy stands home.</summary>
	static Adventurer NextHero (Game g) {
		// The previous hero's selector is still showing until its action starts, so without this
		// wait that hero's finished turn would be returned again.
		if (last != null) Until(g, () => !last.selector.activeSelf);
		Until(g, () => BM != null && BM.turnState == TurnState.PLAYERINPUT && BM.getActiveAdventurer() != null && BM.getActiveAdventurer().selector.activeSelf
			&& Enemies().All(e => e.enemyController.isHome));
		return last = BM.getActiveAdventurer();
	}
	static Adventurer last;
	/// <summary>Waits for the first hero's turn, which no hero's action ends yet.</summary>
	static void Ready (Game g) { NextHero(g); last = null; }
	static int Popup (string color) {
		// Takes the last matching popup that FindObjectsOfType returns, and reads the large number
		// when it is shown, else the small left one.
		FloatingText t = O.FindObjectsOfType<FloatingText>().Last(f => f.name.StartsWith(color));
		return int.Parse((t.largeNumber.enabled ? t.largeNumber : t.smallNumberLeft).text);
	}

	/// <summary>The active hero attacks the enemy; the enemy's HP drops by the number its hit shows.</summary>
	static void Attack (Game g, Enemy enemy) {
		float hp = enemy.currentStats.hp;
		g.Run("click " + enemy.name, "click Actions/Attack");
		Until(g, () => enemy.currentStats.hp < hp);
		// The popup's number is negative, so hp plus it is the HP left. For example, 20 and -7
		// give 13, while 20 and -30 give 0 because of the clamp.
		Assert.Equal(Math.Max(0f, hp + Popup("YellowText")), enemy.currentStats.hp);
	}

	/// <summary>
	/// Seed 17 on the developer map: the first hero stands on home position 0, and the wave's two
	/// tomatoes stand at their home spots, one on each side.
	/// </summary>
	[Fact]
	public void BattleStartsWithTheWaveOnItsSidesAndTheFirstHeroToAct () {
		using (Game g = Battle(BattleMap.DeveloperTestArea, 17)) {
			Adventurer connor = NextHero(g);
			Assert.Contains("WaveBanner: Wave 1", g.Show());
			Assert.Equal(2, BattleCanvas.Instance.mapCircles.Count);
			Assert.True(Vector3.Distance(BattleGrid.Instance.homePositions[0].transform.position, connor.transform.position) <= 0.16f);
			// the wave: a tomato on each side at chance 100; its crow, at chance 0, never comes
			Enemy[] enemies = Enemies();
			Assert.Equal(new[] { "Tomato", "Tomato" }, enemies.Select(e => e.title));
			Assert.Single(enemies, Left);
			foreach (Enemy e in enemies) Assert.True(Vector3.Distance(e.transform.position, e.enemyController.homePosition.transform.position) <= 0.1f);
		}
	}

	/// <summary>
	/// Two copies of item 0 go into the inventory so that one can be used and one counted. An xp of
	/// 350 makes the kill level Connor up, and a weapon hpPerc of 0.5 makes the new maximum 1.5 ×
	/// 130 = 195.
	/// </summary>
	[Fact]
	public void AttackKillsAnEnemyForItsDropsAndXPAndAPotionHealsOncePerCooldownAndGearOffKeepsHP () {
		using (Game g = Battle(BattleMap.DeveloperTestArea, 18)) {
			InventoryManager.Instance.addItem(InventoryManager.Instance.itemsDB[0], false);
			InventoryManager.Instance.addItem(InventoryManager.Instance.itemsDB[0], false);
			Adventurer connor = NextHero(g);
			connor.currentStats.xp = 350;
			connor.equippedWeapon.itemStat.hpPerc = 0.5f;
			Enemy tomato = Enemies().First();
			Attack(g, tomato);
			// The first Attack has no NextHero before it because the first hero is already
			// waiting; every later hit waits for Connor's next turn.
			while (tomato.currentStats.hp > 0) { NextHero(g); Attack(g, tomato); }
			Until(g, () => GameManager.Instance.enemyKillCounter.Count == 1);
			g.Run("wait 1");
			Assert.Single(GameManager.Instance.enemyKillCounter, c => c.item == 0);
			Assert.True(GameManager.Instance.pesos > 0 && connor.baseStats.xpLevel == 2f);
			Assert.Equal(1.5f * 130f, connor.currentStats.hpMax); // the sword's +50% is of the new maximum
			Assert.Contains("text: Tomato x1", g.Show());
			Assert.Contains("Message: Level Up!", g.Show());

			connor = NextHero(g);
			connor.incHP(-60f, true, false);
			float hp = connor.currentStats.hp;
			g.Run("click Adventure Seeker Connor/selector", "click Items", "click ConsumableSlot", "wait 1.1");
			// The potion heals 50, and the stock drops from 2 to 1.
			Assert.Equal(hp + 50f, connor.currentStats.hp);
			Assert.Equal(50, Popup("GreenText"));
			Assert.Equal(1, InventoryManager.Instance.QTYInInventory(ItemType.consumable, 0));
			// the next turn the potion is cooling: its slot shows the turns left and can't be used
			connor = NextHero(g);
			hp = connor.currentStats.hp;
			g.Run("click Adventure Seeker Connor/selector", "click Items");
			Assert.Contains("cooldown: 3", g.Show());
			// A cooling slot is clicked anyway; neither HP nor stock change.
			g.Run("click ConsumableSlot", "wait 1.1");
			Assert.Equal(hp, connor.currentStats.hp);
			Assert.Equal(1, InventoryManager.Instance.QTYInInventory(ItemType.consumable, 0));
			// the sword taken off mid-battle: the maxima lose its share, the HP and SP left stay
			connor.currentStats.hp = 95; connor.currentStats.mp = 15;
			g.Run("key e", "wait 1", "click hand1slot0");
			Assert.Null(connor.equippedWeapon);
			Assert.Equal(new[] { 130f, 95f, 45f, 15f }, new[] { connor.currentStats.hpMax, connor.currentStats.hp, connor.currentStats.mpMax, connor.currentStats.mp });
		}
	}

	/// <summary>
	/// Hits go straight through processHit, with no menu. At attack 5, crit 0 and defense 0, 500
	/// hits each way cost 500 × 5 = 2500 HP. Then defense 10 is above the roll of 5, and five more
	/// hits leave both totals unchanged, neither healing nor hurting.
	/// </summary>
	[Fact]
	public void ACritOfZeroNeverDoublesAHerosOrAnEnemysHitAndADefenseAboveTheRollNeverHeals () {
		using (Game g = Battle(BattleMap.TomatoBattlefield, 5)) {
			Adventurer hero = NextHero(g);
			Enemy enemy = Enemies()[0];
			hero.targettedEnemy = enemy; enemy.enemyController.targettedAdventurer = hero;
			hero.currentStats.crit = enemy.currentStats.crit = hero.currentStats.def = enemy.currentStats.def = 0;
			hero.currentStats.atkMin = hero.currentStats.atkMax = enemy.currentStats.atkMin = enemy.currentStats.atkMax = 5;
			hero.currentStats.hp = hero.currentStats.hpMax = enemy.currentStats.hp = 1e6f;
			for (int i = 0; i < 500; i++) { hero.processHit(); enemy.enemyController.processHit(); }
			Assert.Equal(1e6f - 2500, enemy.currentStats.hp);
			Assert.Equal(1e6f - 2500, hero.currentStats.hp);
			hero.currentStats.def = enemy.currentStats.def = 10;
			for (int i = 0; i < 5; i++) { hero.processHit(); enemy.enemyController.processHit(); }
			Assert.Equal(1e6f - 2500, enemy.currentStats.hp);
			Assert.Equal(1e6f - 2500, hero.currentStats.hp);
		}
	}

	/// <summary>
	/// Waits 0.6 seconds for the skill canvas to appear, then takes the last one FindObjectsOfType
	/// returns.
	/// </summary>
	static BattleSkillCanvas SkillMenu (Game g, Enemy enemy) {
		g.Run("click " + enemy.name, "click Actions/Skill", "wait 0.6");
		return O.FindObjectsOfType<BattleSkillCanvas>().Last();
	}
	/// <summary>
	/// The first skill button's interactable state gives "ready"; otherwise the notEnoughSP text
	/// says why, such as "Not Enough SP" or "Cooling: n".
	/// </summary>
	static string SkillState (BattleSkillCanvas c) {
		return c.battleSkillButton0.GetComponent<UnityEngine.UI.Button>().interactable ? "ready" : c.notEnoughSP.text;
	}

	/// <summary>
	/// Zakira casts Meteorite on the right tomato in turn 0 only; every other action is an attack
	/// on the other tomato, whose 500 HP keep it alive through all four turns.
	/// </summary>
	[Fact]
	public void MeteoriteCostsSPHurtsBurnsForItsTurnsAndCoolsDown () {
		using (Game g = Battle(BattleMap.DeveloperTestArea, 19, zakira: true)) {
			Adventurer zakira = GameManager.Instance.adventurer1;
			Skill meteorite = zakira.activeSkills[0];
			meteorite.percentBuff = 1f;
			Ready(g);
			Enemy target = Enemies().Single(e => !Left(e)), other = Enemies().Single(e => e != target);
			target.currentStats.hp = 60; other.currentStats.hp = other.currentStats.hpMax = 500;
			float[] hp = new float[4];
			int[] icons = new int[4];
			string[] skill = new string[4];
			for (int turn = 0; turn < 4; turn++)
				for (int i = 0; i < 2; i++) {
					Adventurer a = NextHero(g);
					Assert.Equal(turn, BM.turnCount);
					// HP and buff icons are read at the start of each turn, before its first hero
					// acts, so the burn's ticks show up between entries.
					if (i == 0) { hp[turn] = target.currentStats.hp; icons[turn] = target.buffPanel.occupiedBuffIcons.Count; }
					if (a != zakira) { Attack(g, other); continue; }
					skill[turn] = SkillState(SkillMenu(g, target));
					if (turn > 0) { Attack(g, other); continue; }
					// With 5 SP the menu must refuse the skill before 80 SP lets the cast go
					// through.
					zakira.currentStats.mp = 5;
					Assert.Equal("Not Enough SP", SkillState(SkillMenu(g, target)));
					zakira.currentStats.mp = 80;
					SkillMenu(g, target);
					g.Run("wait 1.1", "click SkillButton0");
					Until(g, () => target.currentStats.hp < hp[0]);
					Assert.Equal(80 - meteorite.cost, zakira.currentStats.mp);
					// The damage is the hero's median damage times effectPercent, truncated to an
					// int.
					Assert.Equal(hp[0] - (int)(zakira.GetMedianDamage() * meteorite.effectPercent), target.currentStats.hp);
					Assert.Equal(target.currentStats.hp - hp[0], Popup("RedText"));
					// hp[0] is moved to the HP after the cast, so the expected burn series counts
					// only the burn's 4 per turn from there.
					hp[0] = target.currentStats.hp;
					Assert.Equal("Buffs/Burn", target.buffPanel.occupiedBuffIcons.Single().icon.sprite.name);
				}
			// the burn (4 a turn for 2 turns) hurts at the start of each of its turns; its icon goes at the last
			Assert.Equal(new[] { hp[0], hp[0] - 4, hp[0] - 8, hp[0] - 8 }, hp);
			Assert.Equal(new[] { 0, 1, 0, 0 }, icons);
			Assert.Equal(new[] { "ready", "Cooling: 2", "Cooling: 1", "ready" }, skill);
		}
	}

	/// <summary>
	/// Connor kills the other tomato (1 HP) while Zakira burns the target, leaving the burning
	/// target as the wave's last enemy.
	/// </summary>
	[Fact]
	public void ABurningLastEnemyKilledDiesOnceAndTheNextWaveComes () {
		using (Game g = Battle(BattleMap.DeveloperTestArea, 22, zakira: true)) {
			Adventurer zakira = GameManager.Instance.adventurer1;
			zakira.activeSkills[0].percentBuff = 1f;
			Ready(g);
			Enemy target = Enemies().Single(e => !Left(e)), other = Enemies().Single(e => e != target);
			target.currentStats.hp = 60; other.currentStats.hp = 1;
			for (int i = 0; i < 2; i++)
				if (NextHero(g) == zakira) { SkillMenu(g, target); g.Run("click SkillButton0"); Until(g, () => BM.buffs.Count == 1); }
				else Attack(g, other);
			// the next turn its last hero kills the burning target: the player turn comes straight back with the burn's last turn
			NextHero(g);
			Attack(g, target);
			// Connor's way home outlasts the death animation, so its drops have come when the burn's turn starts
			Assert.NotEqual(zakira, NextHero(g));
			target.currentStats.hp = 1;
			Attack(g, target);
			// Two kill entries, one for each tomato: a second death of the burning target would
			// add a third.
			Until(g, () => BM.currentWaveNumber == 2 && Enemies().Length == 1);
			g.Run("wait 5");
			Assert.Equal(2, GameManager.Instance.enemyKillCounter.Count);
			Assert.Equal(2, BM.currentWaveNumber);
		}
	}

	/// <summary>
	/// Both tomatoes get 200 HP so that the two opening attacks don't end the wave before the enemy
	/// turn.
	/// </summary>
	[Fact]
	public void EnemiesHitTheHeroesTheyReachTheDeadMissTheWaveAndDefeatLeavesThemWholeForTheNextBattle () {
		using (Game g = Battle(BattleMap.DeveloperTestArea, 21, zakira: true)) {
			Adventurer connor = GameManager.Instance.adventurer, zakira = GameManager.Instance.adventurer1;
			Adventurer[] party = { connor, zakira };
			g.Run("key q");
			Ready(g);
			Enemy left = Enemies().Single(Left), right = Enemies().Single(e => e != left);
			left.currentStats.hp = right.currentStats.hp = 200;
			float[] hp = party.Select(a => a.currentStats.hp).ToArray();
			for (int i = 0; i < 2; i++) { NextHero(g); Attack(g, left); }
			// the enemy turn: one hit each, the left tomato on Connor (left of Zakira), the right one on Zakira
			var hits = new System.Collections.Generic.HashSet<FloatingText>();
			Until(g, () => BM.turnState == TurnState.ENEMYINPUT);
			for (; BM.turnState != TurnState.PLAYERINPUT; g.Run("wait 0.05")) hits.UnionWith(O.FindObjectsOfType<FloatingText>().Where(t => t.name.StartsWith("RedText")));
			Assert.Equal(2, hits.Count);
			for (int i = 0; i < 2; i++) {
				// Each hit is matched to a hero by x position within 0.5, and its negative number
				// must equal the HP that hero lost.
				FloatingText hit = hits.Single(t => Math.Abs(t.transform.position.x - party[i].transform.position.x) < 0.5f);
				Assert.Equal(-int.Parse(hit.smallNumberLeft.text), (int)(hp[i] - party[i].currentStats.hp));
			}
			Assert.Equal(1, BM.turnCount);
			Assert.Contains("gui Turn Counter:1", g.Show());

			// the left tomato fells Connor, who misses his turns; Zakira clears the wave and runs on alone
			connor.currentStats.hp = 1;
			for (int i = 0; i < 2; i++) { NextHero(g); Attack(g, right); }
			Until(g, () => connor.currentStats.characterState == CharacterState.dead);
			Assert.Equal(Animation.death, connor.adventurerController.currentAnimation);
			// With Connor dead, each player turn must be Zakira's; setting HP to 1 lets one attack
			// clear each enemy.
			while (Enemies().Length > 0) { Assert.Equal(zakira, NextHero(g)); Enemies()[0].currentStats.hp = 1; Attack(g, Enemies()[0]); }
			Until(g, () => BM.currentWaveNumber == 2);
			Ready(g);
			Assert.Equal("DeadAdventurer", connor.tag);
			g.Run("gui Weak Mode");
			Assert.Equal(zakira, NextHero(g));
			Attack(g, Enemies().Single());
			Until(g, () => Application.loadedLevelName == "Defeat");
			Assert.Contains("Title: Defeated...", g.Show());

			g.Run("click Close", "wait 1");
			// A battle loaded again after defeat starts with both heroes tagged Adventurer, and
			// the first hero's attack passes the turn to the other.
			GameManager.Instance.CallLoadSceneNow("Battle", true);
			Assert.All(party, a => Assert.Equal("Adventurer", a.tag));
			Adventurer first = NextHero(g);
			Attack(g, Enemies()[0]);
			Assert.Equal(party.Single(a => a != first), NextHero(g));
			// Leaving hides every enemy's lifebar, and after 2.5 seconds the scene is Town.
			g.Run("click Leave");
			Assert.All(Enemies(), e => Assert.False(e.enemyCanvas.LifebarParentObject.activeSelf));
			g.Run("wait 2.5");
			Assert.Contains("Scene: Town", g.Show());
		}
	}

	static void ClearWave (Game g) {
		// Setting the first enemy's HP to 1 makes each Attack a kill, so the loop ends after as
		// many turns as the wave has enemies.
		while (Enemies().Length > 0) { NextHero(g); Enemy e = Enemies()[0]; e.currentStats.hp = 1; Attack(g, e); }
	}

	/// <summary>
	/// Only the first map circle is filled in wave 2. After the victory, hovering over a pickup
	/// takes nothing, while three clicks take all three drops. Replay then starts at wave 1 with no
	/// drops carried over.
	/// </summary>
	[Fact]
	public void ClearingBothWavesWinsTheMapItsDropsArePickedOnceAndReplayStartsAfresh () {
		using (Game g = Battle(BattleMap.DeveloperTestArea, 23)) {
			Ready(g);
			ClearWave(g);
			Until(g, () => BM.currentWaveNumber == 2);
			Ready(g);
			Assert.Equal(new[] { true, false }, BattleCanvas.Instance.mapCircles.Select(c => c.filled.activeSelf));
			Assert.Contains("WaveBanner: Wave 2", g.Show());
			ClearWave(g);
			Until(g, () => Application.loadedLevelName == "Victory");
			Assert.Contains(BattleMap.DeveloperTestArea, GameManager.Instance.battleCompletedCounter);
			// a pickup for each drop: the two tomatoes' tomatoes and the scarecrow's sword
			Assert.Equal(3, O.FindObjectsOfType<ItemPickup>().Length);
			g.Run("hover ItemPickup", "wait 0.5"); // the pointer over loot takes nothing
			Assert.Equal(3, O.FindObjectsOfType<ItemPickup>().Length);
			int swords = InventoryManager.Instance.weaponsOwned.Count;
			for (int i = 0; i < 3; i++) g.Run("click ItemPickup");
			g.Run("wait 1");
			Assert.Empty(O.FindObjectsOfType<ItemPickup>());
			Assert.Equal(2, InventoryManager.Instance.QTYInInventory(ItemType.basic, 2));
			Assert.Equal(swords + 1, InventoryManager.Instance.weaponsOwned.Count);

			g.Run("click Replay");
			Until(g, () => Application.loadedLevelName == "Battle");
			Ready(g);
			Assert.Contains("WaveBanner: Wave 1", g.Show());
			Assert.Empty(GameManager.Instance.battleSessionData.itemDrops);
			Assert.Equal(2, BattleCanvas.Instance.mapCircles.Count);
		}
	}
}
