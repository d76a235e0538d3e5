/*
 * Plays a sale across two players on one server. The seller lists the Iron Sword at 70 and quits.
 * The buyer buys it and restarts to take it from the inbox. The seller then returns to collect
 * payment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InboxTests {
	[Fact]
	public void ASalePaysTheSellerOnceAndTheBoughtWeaponIsKeptUntilTaken () {
		using (Game seller = new Game()) {
			BazaarTests.OpenBazaar(seller, 2);
			BazaarTests.List(seller, 70);
			Host.Quit();
			using (Game buyer = new Game(server: seller.Server)) {
				BazaarTests.OpenBazaar(buyer);
				buyer.Run("click Purchase", "wait 0.5", "click Buy", "wait 0.5");
				Game again = buyer.Restart();
				// Two rounds of Add Items fill the inventory, so the weapon waiting in the inbox
				// has no slot to go to.
				again.Run("click ClickAnywhereToStart", "wait 1", "key q", "gui Add Items", "gui Add Items", "key q", "click Inbox");
				Assert.Contains("qty: 1", again.Show());
				again.Run("click simpleItemIcon", "wait 0.1");
				Assert.Contains("Your inventory is full!", again.Show());
				Assert.Single(InboxController.Instance.weaponInbox);
				again.Run("key i", "click slot1/sellBtn", "click simpleItemIcon", "wait 0.1");
				Assert.Empty(InboxController.Instance.weaponInbox);
				Assert.Contains(InventoryManager.Instance.weaponsOwned, w => w.name == "Iron Sword");
				Assert.DoesNotContain("qty: 1", again.Show());
				Host.Quit();
			}
			Game back = new Game(dataDir: seller.DataDir, server: seller.Server);
			back.Run("click ClickAnywhereToStart", "wait 1");
			string shown = back.Show();
			Assert.Contains("name: Iron Sword", shown);
			Assert.Contains("pesoText: 70", shown);
			// 100, less the listing fee of 7, plus the 70 paid for the sword. The same 163 after a
			// restart shows the payment arrives only once.
			Assert.Equal(100 - 7 + 70, GameManager.Instance.pesos);
			back.Restart().Run("click ClickAnywhereToStart", "wait 1");
			Assert.Equal(163, GameManager.Instance.pesos);
			Assert.DoesNotContain("pesoText", Host.Show());
		}
	}
}
