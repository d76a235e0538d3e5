/*
 * Buys Red Potions in Merchant Marco's shop, with no server and a fixed seed. The shop offers the
 * Red Potion but not the Blue Potion, and a purchase too dear for the pesos held is refused.
 */
using UnityEngine;
using Xunit;

public class MerchantTests {
	[Fact]
	public void ShopListsWhatAmityAllowsAndBuysAQuantity () {
		using (Game g = new Game(withServer: false)) {
			Random.InitState(8);
			g.Run("click ClickAnywhereToStart", "wait 2");
			GameManager.Instance.pesos = 100;
			TalkTests.WalkTo(g, "Merchant Marco", "up", 2.5f);
			Assert.True(NPCManager.Instance.isTalking);
			g.Run("wait 1", "click Merchant Marco", "wait 1", "click Shop", "wait 1", "hover itemRow");
			string shop = g.Show();
			Assert.Contains("itemName: Red Potion", shop);
			Assert.DoesNotContain("Blue Potion", shop);
			Assert.Contains("itemTitle: Red Potion", shop);
			g.Run("click itemRow", "type qty 3");
			// Three potions at 10 pesos each.
			Assert.Contains("costEarnValue: 30", g.Show());
			g.Run("click QuantityCanvas/OK", "wait 0.5");
			Assert.Equal(70f, GameManager.Instance.pesos);
			Assert.Contains("qty: 3", g.Show());
			Assert.Equal(3, InventoryManager.Instance.QTYInInventory(ItemType.consumable, 0));

			// Eight cost 80, more than the 70 left, so the purchase is refused and both pesos and
			// stock stay as they were.
			g.Run("click itemRow", "type qty 8", "click QuantityCanvas/OK", "wait 0.5");
			Assert.Contains("Message: Not enough pesos!", g.Show());
			Assert.Equal(70f, GameManager.Instance.pesos);
			Assert.Equal(3, InventoryManager.Instance.QTYInInventory(ItemType.consumable, 0));
		}
	}
}
