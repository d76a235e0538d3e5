/*
 * Runs Farmer Rosa's quests through her dialogue. AskRosa greets her and opens the quest she
 * lists. The tests accept the tomato quest, track it, get reminded and turn it in, both alone and
 * beside Crow Trouble, checking the journal, pesos and inventory.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests {
	/// <summary>Greets Rosa, opens her quests and clicks the quest listed.</summary>
	static void AskRosa (Game g) {
		// ButtonQuest is the first quest button, so this opens whichever quest Rosa lists first.
		g.Run("click Farmer Rosa", "wait 1", "click Farmer Rosa", "wait 1", "click buttonContainer/Quests", "wait 1.5", "click ButtonQuest", "wait 1");
	}

	[Fact]
	public void ItemQuestAcceptedTrackedRemindedAndTurnedIn () {
		using (Game g = new Game(withServer: false)) {
			Random.InitState(8);
			g.Run("click ClickAnywhereToStart", "wait 2");
			TalkTests.WalkTo(g, "Farmer Rosa", "left");
			AskRosa(g);
			Assert.Contains("message: The crows ate my tomatoes! Could you bring me two ripe ones?", g.Show());
			// Picking ButtonResponse accepts the quest, as the Quest Accepted header confirms.
			g.Run("click Farmer Rosa", "wait 0.5", "click ButtonResponse", "wait 0.6", "click Farmer Rosa", "wait 0.2");
			Assert.Contains("Header: Quest Accepted!", g.Show());
			g.Run("wait 3.5", "click MenuBar/Quests", "wait 0.5");
			// The journal tracks the tomato count from the moment the quest is accepted.
			Assert.Contains("Collect Tomato 0/2", g.Show());
			g.Run("click CloseJournal", "wait 0.5");
			AskRosa(g);
			// Asking again before the tomatoes are in brings a reminder rather than a new offer.
			Assert.Contains("message: Still no tomatoes?", g.Show());

			// four Tomatoes, three sold: she reminds, and the journal agrees
			g.Run("click Farmer Rosa", "wait 2", "key q", "type Number 2", "gui Add Item", "gui Add Item", "gui Add Item", "gui Add Item", "key q",
				"key i", "click slot0/sellBtn", "click slot0/sellBtn", "click slot0/sellBtn", "key i", "click MenuBar/Quests", "wait 0.5");
			// Tomatoes are basic item index 2: four added and three sold leaves 1 of 2 collected.
			Assert.Contains("Collect Tomato 1/2", g.Show());
			g.Run("click CloseJournal", "wait 0.5");
			AskRosa(g);
			Assert.Contains("message: Still no tomatoes?", g.Show());
			g.Run("click Farmer Rosa", "wait 2", "key q", "gui Add Item", "key q", "click MenuBar/Quests", "wait 0.5");
			Assert.Contains("Collect Tomato 2/2", g.Show());
			g.Run("click CloseJournal", "wait 0.5", "click Farmer Rosa", "wait 1", "click Farmer Rosa", "wait 1", "click buttonContainer/Quests", "wait 1.5");
			ButtonQuest button = Object.FindObjectOfType<ButtonQuest>();
			// In Rosa's quest list, the title of a quest ready to turn in is green.
			Assert.Equal(button.greenTone, button.questTitle.color);
			float pesos = GameManager.Instance.pesos;
			g.Run("click ButtonQuest", "wait 1", "click Farmer Rosa", "wait 1", "click Farmer Rosa", "wait 1");
			string redeemed = g.Show();
			Assert.Contains("Header: Quest Complete!", redeemed);
			Assert.Contains("pesos: 100", redeemed);
			// Turning in pays 100 pesos, takes both tomatoes, leaves one Red Potion and clears
			// acceptedQuests.
			Assert.Equal(pesos + 100f, GameManager.Instance.pesos);
			Assert.Equal(0, InventoryManager.Instance.QTYInInventory(ItemType.basic, 2));
			Assert.Equal(1, InventoryManager.Instance.QTYInInventory(ItemType.consumable, 0));
			Assert.Empty(QuestManager.Instance.acceptedQuests);
			// questCompleteCounter gains an entry whose item is 1.
			Assert.Contains(GameManager.Instance.questCompleteCounter, c => c.item == 1);
			g.Run("click QuestRedeemedCanvas/OK", "wait 2", "click MenuBar/Quests", "wait 0.5");
			Assert.DoesNotContain("Tomato", g.Show());
		}
	}

	[Fact]
	public void CrowQuestStartsAndTomatoesAskedAgainAreTurnedInBesideIt () {
		using (Game g = new Game(withServer: false)) {
			Random.InitState(8);
			g.Run("click ClickAnywhereToStart", "wait 2", "key q", "type Number 1", "gui Add Quest", "key q"); // Tomato Harvest done once
			TalkTests.WalkTo(g, "Farmer Rosa", "left");
			// Crow Trouble's ID (7) is not its place in questDB
			g.Run("click Farmer Rosa", "wait 1", "click Farmer Rosa", "wait 1", "click buttonContainer/Quests", "wait 1.5", "click ButtonQuest#2", "wait 1");
			Assert.Contains("message: Crows are after my seeds. Would you chase off two of them?", g.Show());
			g.Run("click Farmer Rosa", "wait 0.5", "click ButtonResponse", "wait 0.6", "click Farmer Rosa", "wait 4");
			// With Crow Trouble accepted, the first quest button again holds the tomato quest,
			// which is accepted as well.
			AskRosa(g);
			g.Run("click Farmer Rosa", "wait 0.5", "click ButtonResponse", "wait 0.6", "click Farmer Rosa", "wait 4",
				"key q", "type Number 2", "gui Add Item", "gui Add Item", "key q");
			// Two tomatoes let the tomato quest be turned in while Crow Trouble stays open, the
			// only quest left in the journal.
			AskRosa(g);
			g.Run("click Farmer Rosa", "wait 1", "click Farmer Rosa", "wait 1");
			Assert.Contains("Header: Quest Complete!", g.Show());
			g.Run("click QuestRedeemedCanvas/OK", "wait 2", "click MenuBar/Quests", "wait 0.5");
			string journal = g.Show();
			Assert.Contains("questName: Crow Trouble", journal);
			Assert.DoesNotContain("Tomato", journal);
		}
	}
}
