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
			g.Run("click TomatoBattlefield", "wait 0.5");
			Assert.Contains("Scene: Battle", g.Show());
			Assert.Contains("MapText: Tomato Battlefield", g.Show());
			Assert.Equal(BattleMap.TomatoBattlefield, GameManager.Instance.currentBattleMap);
			Assert.Contains(BattleMap.TomatoBattlefield, GameManager.Instance.battleSeen);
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
