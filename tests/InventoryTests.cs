/*
 * Exercises the inventory and equipment slots through clicks and drags. Slot and Held turn a named
 * slot into a readable string such as "Red Potion x2". Each test compares slot contents, owned
 * lists and Connor's attack range after stacking, selling, equipping, unequipping and restarting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests {
	static InventorySlot Slot (string name) { return Host.Find(name).GetComponent<InventorySlot>(); }
	/// <summary>
	/// Gives "empty" for a slot not occupied, the name for weapons and equipment, and the name plus
	/// stack size for anything else, as in "Red Potion x1".
	/// </summary>
	static string Held (string name) { InventorySlot s = Slot(name); return s.slotState != SlotState.occupied ? "empty" : s.occupiedItemType == ItemType.weapon ? s.occupiedWeapon.name : s.occupiedItemType == ItemType.equipment ? s.occupiedEquipment.name : s.occupiedItem.name + " x" + s.qtyValue; }

	[Fact]
	public void ItemsStackSellShowTooltipsAndEquipByDragAndKeepAfterRestart () {
		using (Game g = new Game()) {
			// Two Red Potions share slot0, followed by the Leather Cap, Iron Sword and Leather
			// Vest in the order they were added.
			g.Run("click ClickAnywhereToStart", "wait 0.5", "key q", "type Number 0", "gui Add Item", "gui Add Item", "gui Add Equipment",
				"type Number 2", "gui Add Weapon", "type Number 1", "gui Add Equipment", "key q", "key Space", "wait 1");
			string shown = g.Show();
			Assert.Contains("qty: 2", shown);
			Assert.Contains("atk: 9-16", shown); // Connor with his Wooden Sword (3-6)
			Assert.Equal(new[] { "Red Potion x2", "Leather Cap", "Iron Sword", "Leather Vest" }, new[] { "slot0", "slot1", "slot2", "slot3" }.Select(Held));
			g.Run("hover slot2");
			Assert.Contains("mainStatValue: 8~12", g.Show());
			g.Run("hover Old Tom"); // the pointer leaves the slot for the town: its tooltip hides
			Assert.DoesNotContain("mainStatValue", g.Show());
			g.Run("click slot0/sellBtn");
			Assert.Contains("txtPesos: 10", g.Show());
			Assert.Equal("Red Potion x1", Held("slot0"));

			g.Run("drag slot2 hand1slot0"); // swaps with the Wooden Sword
			// Attack rises from 9-16 to 14-22, a gain of 5-6 that equals the Iron Sword's 8~12
			// less the Wooden Sword's 3-6. The sword taken off leaves weaponsOwned holding only
			// the Wooden Sword.
			Assert.Contains("atk: 14-22", g.Show());
			Assert.Equal(new[] { "Wooden Sword", "Iron Sword" }, new[] { "slot2", "hand1slot0" }.Select(Held));
			Assert.Equal(new[] { "Wooden Sword" }, InventoryManager.Instance.weaponsOwned.Select(w => w.name));
			g.Run("click hand1slot0"); // unequips into the first free slot
			// Unarmed, Connor has 6-10, his 9-16 less the Wooden Sword's 3-6. Slots 0 to 3 are all
			// filled, so the sword lands in slot4.
			Assert.Contains("atk: 6-10", g.Show());
			Assert.Equal(new[] { "empty", "Iron Sword" }, new[] { "hand1slot0", "slot4" }.Select(Held));
			g.Run("drag slot2 hand1slot0"); // into the empty slot
			Assert.Contains("atk: 9-16", g.Show());
			Assert.Equal(new[] { "empty", "Iron Sword", "Wooden Sword" }, new[] { "slot2", "slot4", "hand1slot0" }.Select(Held));

			Game g2 = g.Restart();
			g2.Run("wait 1", "click ClickAnywhereToStart", "wait 1", "key Space", "wait 1");
			Assert.Contains("atk: 9-16", g2.Show());
			// After the restart the inventory is packed from slot0 as items, then weapons, then
			// equipment, with the gap at slot2 gone. The equipped Wooden Sword is kept.
			Assert.Equal(new[] { "Red Potion x1", "Iron Sword", "Leather Cap", "Leather Vest", "empty", "Wooden Sword" },
				new[] { "slot0", "slot1", "slot2", "slot3", "slot4", "hand1slot0" }.Select(Held));
			g2.Run("drag hand1slot0 slot4", "drag slot4 hand1slot0", "drag hand1slot0 slot4"); // out, back and out again
			Assert.Contains("atk: 6-10", g2.Show());
			Assert.Equal(new[] { "Wooden Sword", "empty" }, new[] { "slot4", "hand1slot0" }.Select(Held));
			// The Wooden Sword, dragged out last, is listed after the Iron Sword.
			Assert.Equal(new[] { "Iron Sword", "Wooden Sword" }, InventoryManager.Instance.weaponsOwned.Select(w => w.name));
		}
	}

	[Fact]
	public void WithNoFreeSlotTheFullCanvasShowsAndTheItemIsNotKept () {
		using (Game g = new Game()) {
			g.Run("click ClickAnywhereToStart", "wait 0.5");
			InventoryManager im = InventoryManager.Instance;
			im.addItem(im.itemsDB[0], false);
			// The potion's slot plus 23 swords take every slot, so only stacking can still add.
			for (int i = 0; i < 23; i++) im.addItem(im.weaponsDB[2], false);
			im.addItem(im.itemsDB[0], false); // stacks in its slot
			Assert.DoesNotContain("inventory is full", g.Show());
			im.addItem(im.equipmentsDB[0], false);
			Assert.Contains("Message: Your inventory is full!", g.Show());
			// The refused equipment is not recorded. itemsOwned counts both potions although they
			// share one slot.
			Assert.Equal(new[] { 2, 23, 0 }, new[] { im.itemsOwned.Count, im.weaponsOwned.Count, im.equipmentsOwned.Count });
			g.Run("wait 2.5");
			Assert.DoesNotContain("inventory is full", g.Show());
			// Unequipping needs a free slot, so the sword stays in hand1slot0 and on Connor.
			g.Run("key e", "click hand1slot0"); // no slot to take the sword back: Connor keeps it
			Assert.Contains("Message: Your inventory is full!", g.Show());
			Assert.Equal("Wooden Sword", Held("hand1slot0"));
			Assert.Equal("Wooden Sword", GameManager.Instance.adventurer.equippedWeapon.name);
		}
	}

	[Fact]
	public void GearDraggedFromOneHeroToAnotherMovesWithoutTouchingTheInventory () {
		using (Game g = new Game()) {
			g.Run("click ClickAnywhereToStart", "wait 0.5");
			GameManager gm = GameManager.Instance;
			gm.unlockAdventurer(AdventurerType.SorceressZakira, true);
			gm.addAdventurer(AdventurerPosition.one, "Sorceress Zakira");
			g.Run("wait 2", "key q", "type Number 1", "gui Add Equipment", "gui Add Equipment", "type Number 0", "gui Add Equipment", "type Number 7", "gui Add Equipment", "key q", "key e",
				"drag slot0 armorslot0", "drag armorslot0 armorslot1", // Connor's vest to Zakira, a second vest stays in slot1
				"drag slot2 helmetslot0", "drag slot3 helmetslot1", "drag helmetslot0 helmetslot1"); // Connor's cap swaps with Zakira's helmet
			// Moves between heroes leave equipmentsOwned holding only the spare vest still in
			// slot1.
			Assert.Equal(new[] { "Iron Helmet" }, gm.adventurer.equippedEquipment.Select(e => e.name));
			Assert.Equal(new[] { "Leather Vest", "Leather Cap" }, gm.adventurer1.equippedEquipment.Select(e => e.name));
			Assert.Equal(new[] { "Leather Vest", "Iron Helmet", "Leather Cap" }, new[] { "slot1", "helmetslot0", "helmetslot1" }.Select(Held));
			Assert.Equal(new[] { "Leather Vest" }, InventoryManager.Instance.equipmentsOwned.Select(e => e.name));
		}
	}
}
