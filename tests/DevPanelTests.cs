/*
 * Checks the developer panel that key q toggles, with no game server. Its Number field picks an
 * index into each database. Its buttons add stock and give Connor 999 base hpMax. They also travel
 * to Ranalong and start the test battle, and the panel closes again on q.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DevPanelTests {
	[Fact]
	public void QShowsThePanelWhoseButtonsAddLookUpAndTravel () {
		using (Game g = new Game(withServer: false)) {
			g.Run("click ClickAnywhereToStart", "wait 1", "key q");
			Assert.Contains("gui [Add Weapon]", g.Show());
			// Index 0 names the first entry of each list the panel shows.
			g.Run("type Number 0");
			string panel = g.Show();
			foreach (string found in new[] { "Weapon:Wooden Sword", "Equip:Leather Cap", "Item:Red Potion", "Enemy:Tomato", "Quest:Village Gossip" })
				Assert.Contains("gui " + found, panel);

			int kills = GameManager.Instance.enemyKillCounter.Count;
			g.Run("gui Add Weapon", "gui Add EnemyDeath", "gui Add Items", "gui Pelnetro Mode");
			Assert.Equal(2, InventoryManager.Instance.QTYInInventory(ItemType.weapon, 0));
			Assert.Equal(8, InventoryManager.Instance.equipmentsOwned.Count);
			Assert.Equal(kills + 1, GameManager.Instance.enemyKillCounter.Count);
			Adventurer connor = GameManager.Instance.adventurer;
			Assert.Equal(999, connor.baseStats.hpMax);
			// currentStats can add to the base, so only a lower bound is checked.
			Assert.True(connor.currentStats.hpMax >= 999);

			g.Run("gui Ranalong", "wait 0.2");
			Assert.Contains("MapText: Ranalong", g.Show());
			Assert.Equal(TownMap.Ranalong, GameManager.Instance.currentTownMap);
			Assert.True(TownManager.Instance.townMap[2].activeSelf);

			// the test battle: its first wave on the grid, the turn counter on the panel; Kill First fells Connor
			g.Run("gui Test Area", "wait 12");
			string battle = g.Show();
			Assert.Contains("WaveBanner: Wave 1", battle);
			Assert.Contains("gui Turn Counter:0", battle);
			Assert.Equal(BattleMap.DeveloperTestArea, GameManager.Instance.currentBattleMap);
			// The first wave on the test grid has two enemies tagged Enemy.
			Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Count(e => e.CompareTag("Enemy")));
			g.Run("gui Kill First");
			Assert.Equal(CharacterState.dead, connor.currentStats.characterState);

			g.Run("key q");
			Assert.DoesNotContain("gui [Add Weapon]", g.Show());
			// With isAllowed cleared, q no longer opens the panel.
			g.Get<DevGUI>().isAllowed = false;
			g.Run("key q");
			Assert.DoesNotContain("gui [Add Weapon]", g.Show());
		}
	}
}
