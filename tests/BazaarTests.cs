/*
 * Drives the bazaar through its UI against a real game server over HTTP. OpenBazaar and List
 * prepare a player and put the weapon in slot0 up for sale. OtherPlayer sends raw requests as a
 * second client on the same server. The tests then check pesos, inventory, inbox and the listing
 * page after listing, cancelling, buying, and requests that are refused or fail. A second Game
 * built on g1.Server sees g1's listings. Host.Quit comes before that Game starts, because the
 * later assertions read GameManager.Instance of the newer game.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class BazaarTests {
	/// <summary>A started game in Town with 100 pesos, the weapons given in the inventory, and the bazaar and inventory open.</summary>
	public static void OpenBazaar (Game g, params int[] weapons) {
		// The bazaar and the inventory must both be open, because List drags from the inventory's
		// slot0 into the bazaar's weapBox. Weapons are added by weaponsDB index, and the first id
		// passed ends up in slot0.
		g.Run("click ClickAnywhereToStart", "wait 1");
		GameManager.Instance.incPesos(100);
		foreach (int id in weapons) InventoryManager.Instance.addItem(InventoryManager.Instance.weaponsDB[id], true);
		g.Run("click BazaarStall", "wait 0.5", "key i");
	}

	/// <summary>
	/// Lists whatever sits in slot0 at the given price and dismisses the confirmation with OK,
	/// leaving the bazaar open for the next step.
	/// </summary>
	public static void List (Game g, int price) { g.Run("drag slot0 weapBox", "type Price " + price, "click Register", "wait 0.5", "click OK"); }

	[Fact]
	public void TwoPlayersListBuyAndCancelOverTheServer () {
		using (Game g1 = new Game()) {
			OpenBazaar(g1, 0, 2);
			List(g1, 40);
			// Cancelling gives the sword back: both weapons are owned again and the listing's
			// Cancel button is gone.
			g1.Run("click Cancel", "wait 0.5");
			Assert.Equal(2, InventoryManager.Instance.weaponsOwned.Count);
			Assert.DoesNotContain("Text: Cancel", g1.Show());
			// Register with a price but no weapon in weapBox is refused with a message.
			g1.Run("type Price 5", "click Register");
			Assert.Contains("Message: Please choose a weapon", g1.Show());
			g1.Run("click OK");
			List(g1, 50);
			// Pesos start at 100. The cancelled 40-peso listing kept its fee of 4 and the 50-peso
			// listing took 5, a tenth of each price.
			Assert.Equal(100 - 4 - 5, GameManager.Instance.pesos);
			Assert.Contains("cost: 50", g1.Show());
			// The name is read before Quit, while GameManager.Instance is still the seller's.
			string seller = GameManager.Instance.steamUserName;
			Host.Quit();

			// This Game gets a data folder of its own and does not own the server, so it acts as
			// another player and leaves the server running when disposed.
			using (Game g2 = new Game(server: g1.Server)) {
				OpenBazaar(g2);
				g2.Run("click Purchase", "wait 0.5");
				Assert.Contains("seller: " + seller, g2.Show());
				g2.Run("click Buy", "wait 0.5");
				// The buyer started at 100 and paid 50.
				Assert.Equal(50, GameManager.Instance.pesos);
				Assert.Equal("Wooden Sword", InboxController.Instance.weaponInbox.Single().name);
				Assert.DoesNotContain("seller: " + seller, g2.Show());
			}
		}
	}

	/// <summary>Another player at the same server: a GET of the address, or a POST of a listing.</summary>
	static void OtherPlayer (Game g, string address, string listing = null) {
		using (HttpClient c = new HttpClient()) {
			// Needs a Game that has a server; with Server null, reading Url throws.
			string url = g.Server.Url + address;
			(listing == null ? c.GetAsync(url) : c.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> { { "JsonData", listing } }))).Wait();
		}
	}

	[Fact]
	public void RequestsRefusedOrFailedTakeNothingAndGiveNothing () {
		using (Game g = new Game()) {
			OpenBazaar(g, 0, 2);
			List(g, 40);
			// Another client buys this player's own listing 1 first, so the Cancel below comes too
			// late. The Wooden Sword is not returned, yet the Cancel button and the loading gear
			// must still go away.
			OtherPlayer(g, "/Main/BuyItem.php?uniqueid=1");
			g.Run("click Cancel", "wait 0.5");
			Assert.Equal("Iron Sword", InventoryManager.Instance.weaponsOwned.Single().name);
			Assert.DoesNotContain("Text: Cancel", g.Show());
			Assert.False(g.Get<BazaarCanvasController>().loadingGear.activeSelf);

			// Rival's listing is the second one on the server, which is why the purchase below
			// targets uniqueid 2.
			OtherPlayer(g, "/Main/PostBazaarItems.php", "{\"cost\":30,\"name\":\"Oak Staff\",\"icon\":\"Weapons/OakStaff\",\"userName\":\"Rival\"}");
			g.Run("click Purchase", "wait 0.5");
			Assert.Contains("seller: Rival", g.Show());
			// The other client buys Rival's listing before this player's Buy. That Buy must then
			// take no pesos (still 100 less the fee of 4) and put nothing in the inbox.
			OtherPlayer(g, "/Main/BuyItem.php?uniqueid=2");
			g.Run("click Buy", "wait 0.5");
			Assert.Equal(96, GameManager.Instance.pesos);
			Assert.Empty(InboxController.Instance.weaponInbox);
			Assert.DoesNotContain("seller: Rival", g.Show());
			Assert.False(g.Get<BazaarCanvasController>().loadingGear.activeSelf);

			// With the server down, a new listing fails: no confirmation appears, the Iron Sword
			// stays in the inventory and no fee is taken.
			g.Server.Stop();
			g.Run("click Sell", "wait 0.5", "drag slot1 weapBox", "type Price 40", "click Register", "wait 0.5");
			Assert.DoesNotContain("listed in the bazaar", g.Show());
			Assert.Equal("Iron Sword", InventoryManager.Instance.weaponsOwned.Single().name);
			Assert.Equal(96, GameManager.Instance.pesos);
		}
	}

	[Fact]
	public void TheMinimumShownIsAcceptedAndOwnListingsAreNumberedFromTheFirst () {
		using (Game g = new Game()) {
			OpenBazaar(g, 1, 3); // Oak Staff (25) and Bronze Axe (45)
			// Oak Staff is in slot0. 12 is one under the minimum shown, 13, which is half of 25
			// rounded up, just as 23 is for the Bronze Axe's 45.
			g.Run("drag slot0 weapBox", "type Price 12", "click Register");
			Assert.Contains("minPrice: Minimum Price:13", g.Show());
			Assert.Contains("Message: Please choose a weapon", g.Show());
			g.Run("click OK", "type Price 13", "click Register", "wait 0.5", "click OK", "drag slot1 weapBox", "type Price 23", "click Register", "wait 0.5", "click OK");
			// This player's two listings are numbered 1 and 2.
			Assert.Equal(new[] { "1", "2" }, System.Text.RegularExpressions.Regex.Matches(g.Show(), @"indexNumber: (\d+)").Select(m => m.Groups[1].Value));
		}
	}

	[Fact]
	public void PagesHoldEightAndABuyReloadsThePageShown () {
		using (Game g = new Game()) {
			OpenBazaar(g);
			for (int i = 0; i < 10; i++) {
				// Ten listings of weaponsDB[0], priced 30 to 39, each followed by a short wait
				// before the next post.
				ItemAuctionManager.Instance.PostItem(new AuctionWeapon().CreateAuctionItem(InventoryManager.Instance.weaponsDB[0], 30 + i));
				g.Run("wait 0.1");
			}
			g.Run("click Purchase", "wait 0.5");
			// Splitting on the label gives one more piece than there are labels, so this counts
			// eight prices shown out of ten listings.
			Assert.Equal(8, g.Show().Split("cost: ").Length - 1);
			// PageUp pressed twice before the first page's answer, which comes with the next frame
			UnityEngine.EventSystems.EventSystem.Click(Host.Find("PageUp"));
			UnityEngine.EventSystems.EventSystem.Click(Host.Find("PageUp"));
			// Once both answers have arrived, PageDown must bring back the page holding the 30
			// listing.
			g.Run("wait 0.5", "click PageDown", "wait 0.5");
			Assert.Contains("cost: 30", g.Show());
			// Buying from the page chosen with Page1 fetches that page again: it still shows 39,
			// while 38 and the first page's 30 are absent.
			g.Run("click Page1", "wait 0.5", "click Buy", "wait 0.5");
			string page = g.Show();
			Assert.Contains("cost: 39", page);
			Assert.DoesNotContain("cost: 38", page);
			Assert.DoesNotContain("cost: 30", page);
		}
	}
}
