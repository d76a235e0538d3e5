/*
 * Follows Zakira from her unlock through Old Tom's quest to the lobby. She is picked at Campfire1
 * into party slot one and appears in Town and on the equipment panel. She is then removed and
 * added again, keeping her raised level.
 */
using System.Linq;
using Xunit;

public class LobbyTests {
	[Fact]
	public void UnlockedZakiraJoinsThePartyLeavesItAndComesBackAtHerLevel () {
		using (Game g = new Game()) {
			g.Run("click ClickAnywhereToStart", "wait 2");
			TalkTests.WalkTo(g, "Old Tom", "right");
			g.Run("click Old Tom", "wait 1", "click Old Tom", "wait 1", "click Talk", "wait 1.5", "click ButtonQuest#2", "wait 1");
			Assert.Contains("message: A sorceress, Zakira, asked after you.", g.Show());
			g.Run("click Old Tom", "wait 3.5");
			string town = g.Show();
			Assert.Contains("Title: New adventurer unlocked!\n  adventurerName: Sorceress Zakira", town);
			Assert.Contains("LobbyArrow:", town);
			// Unlocking her a second time adds neither a second notice nor a second adventurer.
			GameManager.Instance.unlockAdventurer(AdventurerType.SorceressZakira, false);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<NewAdventurerUnlocked>());
			Assert.Equal(2, GameManager.Instance.adventurersOwned.Count);

			g.Run("click Lobby", "wait 1", "click Campfire1/Add", "wait 1");
			string select = g.Show();
			Assert.DoesNotContain("LobbyArrow:", select);
			Assert.Contains("adventurerName: Empty", select);
			Assert.Contains("adventurerName: Sorceress Zakira\n  adventurerLevel: Level 1", select);
			// Connor is already in the party, so choosing him offers no Select button.
			g.Run("click Adventure Seeker Connor");
			Assert.DoesNotContain("Text: Select", g.Show());
			g.Run("click Sorceress Zakira");
			Assert.Contains("dummy: Sorceress Zakira", g.Show());
			// Play from the lobby returns to Town, with both heroes' panels named.
			g.Run("click Select", "wait 2", "click Play", "wait 3");
			Assert.Contains("Scene: Town", g.Show());
			Adventurer zakira = GameManager.Instance.adventurer1;
			Assert.Equal(new[] { "Adventure Seeker Connor", "Sorceress Zakira" }, new[] { GameManager.Instance.adventurer, zakira }.Select(a => a.adventurerPanel.adventurerName.text));
			g.Run("click Equipment", "wait 0.5");
			Assert.Contains("adventurerName: Sorceress Zakira\n  atk:", g.Show());

			zakira.baseStats.xpLevel = 4; // as battles would have raised it
			// Choosing Empty clears slot one and hides her skills tab. Adding her back must show
			// level 4 and keep it.
			g.Run("click Equipment", "click Lobby", "wait 1", "click Campfire1/Change", "wait 1", "click Empty", "click Select", "wait 1");
			Assert.Equal(0, GameManager.Instance.adventurerSlotOccupied[1]);
			Assert.False(SkillsCanvasController.Instance.adventurerTabs[1].activeSelf);
			g.Run("click Campfire1/Add", "wait 1");
			Assert.Contains("adventurerName: Sorceress Zakira\n  adventurerLevel: Level 4", g.Show());
			g.Run("click Sorceress Zakira", "click Select", "wait 1");
			Assert.Equal(4, GameManager.Instance.adventurer1.baseStats.xpLevel);
		}
	}
}
