using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests {
	[Fact]
	public void MapObjectOpensTheMapWhoseNodesLeadToABattleOrBackToATown () {
		using (Game g = new Game(withServer: false)) {
			g.Run("click ClickAnywhereToStart", "wait 1", "click WorldMap", "wait 1");
			string map = g.Show();
			Assert.Contains("Scene: Map", map);
			Assert.Contains("Text: Tomato Battlefield", map);
			Assert.Contains("newPopUp: New!", map);
			Assert.DoesNotContain("Railroad Junction", map);
			Assert.True(CameraManager.Instance.mapCam.enabled);
			Assert.False(GameManager.Instance.adventurerParent.activeSelf);
			UnityEngine.Random.InitState(16);
			g.Run("click TomatoBattlefield", "wait 0.5");
			Assert.Contains("Scene: Battle", g.Show());
			Assert.Contains("MapText: Tomato Battlefield", g.Show());
			Assert.Equal(BattleMap.TomatoBattlefield, GameManager.Instance.currentBattleMap);
			Assert.Contains(BattleMap.TomatoBattlefield, GameManager.Instance.battleSeen);
			// the node's battle is fought (every blow fells, Pelnetro Mode) and won: the map counts as completed and the node behind it shows
			g.Run("key q", "gui Pelnetro Mode", "key q");
			BattleManager bm = BattleManager.Instance;
			for (int i = 0; i < 500 && Application.loadedLevelName == "Battle"; i++, g.Run("wait 0.1")) {
				Enemy[] es = Object.FindObjectsOfType<Enemy>().Where(x => x.CompareTag("Enemy")).ToArray();
				if (es.Length == 0 || !es.All(x => x.GetComponent<EnemyController>().isHome)) continue;
				// attacks come as soon as a wave stands, each at another enemy: wave 2's first lands before its turn
				// starts (spawnComplete + 0.1 s), which must not hand the running hero a second attack
				Enemy[] free = es.Where(x => !BattleGrid.Instance.isEnemyBlocking(x.battleGridPositionExact)).ToArray();
				Enemy e = free[i % free.Length];
				if (bm.turnState == TurnState.PLAYERINPUT && bm.getActiveAdventurer().selector.activeSelf) g.Run("click " + e.name, "click Actions/Attack");
			}
			Assert.Contains("Title: Victory!", g.Show());
			// the inventory that Victory opened is still open in Town and holds back world clicks until closed
			g.Run("wait 0.1", "click Close", "wait 1", "click closeButton", "click WorldMap", "wait 1"); // once the loading screen is gone
			Assert.Contains("Text: Railroad Junction", g.Show());
		}
		using (Game g = new Game(withServer: false)) {
			g.Run("click ClickAnywhereToStart", "wait 1", "click WorldMap", "wait 1", "click Ranalong", "wait 2.5");
			Assert.Contains("Scene: Town", g.Show());
			Assert.Contains("MapText: Ranalong", g.Show());
			Assert.Equal(TownMap.Ranalong, GameManager.Instance.currentTownMap);
			// the Battle preload the Map held back does not hold up the next visit
			g.Run("click WorldMap", "wait 1", "click Close", "wait 0.5", "click WorldMap", "wait 1");
			Assert.Contains("Scene: Map", g.Show());
		}
	}

	[Fact]
	public void NodesFollowTheirPrerequisitesAndTheMapObjectWaitsForOpenMenus () {
		using (Game g = new Game(withServer: false)) {
			g.Run("click ClickAnywhereToStart", "wait 1", "click Inbox", "click WorldMap", "wait 1");
			Assert.Contains("Scene: Town", g.Show());
			g.Run("click Inbox");
			GameManager.Instance.disableClickables = true;
			g.Run("click WorldMap", "wait 1");
			Assert.Contains("Scene: Town", g.Show());
			GameManager.Instance.disableClickables = false;
			GameManager.Instance.battleCompletedCounter.Add(BattleMap.TomatoBattlefield);
			GameManager.Instance.battleSeen.Add(BattleMap.TomatoBattlefield);
			GameManager.Instance.adventurer.baseStats.xpLevel = 4;
			g.Run("click WorldMap", "wait 1");
			string map = g.Show();
			Assert.Contains("Text: Railroad Junction", map);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(map, "New!"));
			Assert.DoesNotContain("Blueberry Gardens", map);
		}
	}
}
