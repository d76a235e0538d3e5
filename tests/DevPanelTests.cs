using System.Linq;
using UnityEngine;
using Xunit;

public class DevPanelTests {
	[Fact]
	public void QShowsThePanelWhoseButtonsAddLookUpAndTravel () {
		using (Game g = new Game(withServer: false)) {
			g.Run("click ClickAnywhereToStart", "wait 1", "key q");
			Assert.Contains("gui [Add Weapon]", g.Show());
			g.Run("type Number 0");
			string panel = g.Show();
			Assert.Contains("gui Weapon:Wooden Sword", panel);
			Assert.Contains("gui Equip:Leather Cap", panel);
			Assert.Contains("gui Item:Red Potion", panel);
			string enemy = EnemyManager.Instance.enemyIndex.FirstOrDefault(e => e.id == 0).enemyName;
			if (enemy != null) Assert.Contains("gui Enemy:" + enemy, panel);
			string quest = QuestManager.Instance.questDB.FirstOrDefault(q => q.questID == 0).questTitle;
			if (quest != null) Assert.Contains("gui Quest:" + quest, panel);

			int kills = GameManager.Instance.enemyKillCounter.Count;
			g.Run("gui Add Weapon", "gui Add EnemyDeath", "gui Add Items", "gui Pelnetro Mode");
			Assert.Equal(2, InventoryManager.Instance.QTYInInventory(ItemType.weapon, 0));
			Assert.Equal(8, InventoryManager.Instance.equipmentsOwned.Count);
			Assert.Equal(kills + 1, GameManager.Instance.enemyKillCounter.Count);
			Adventurer connor = GameManager.Instance.adventurer;
			Assert.Equal(999, connor.baseStats.hpMax);
			Assert.True(connor.currentStats.hpMax >= 999);

			g.Run("gui Ranalong", "wait 0.2");
			Assert.Contains("MapText: Ranalong", g.Show());
			g.Run("gui Test Area", "wait 0.5");
			Assert.Contains("Scene: Battle", g.Show());
			Assert.Equal(BattleMap.DeveloperTestArea, GameManager.Instance.currentBattleMap);

			g.Run("key q");
			Assert.DoesNotContain("gui [Add Weapon]", g.Show());
			g.Get<DevGUI>().isAllowed = false;
			g.Run("key q");
			Assert.DoesNotContain("gui [Add Weapon]", g.Show());
		}
	}
}
