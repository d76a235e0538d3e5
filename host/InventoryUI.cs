// The host's inventory and equipment canvases (Unity's scene file): the inventory slots and the four
// equipment panels with their slots; the "InventoryFullCanvas" prefab and the item tooltip panel.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The inventory (slot0..slot23) and the four equipment panels with their slots (helmetslot0,
	/// hand1slot0, ...: Draggable knows a slot by "slot" in its name).</summary>
	static void InventoryPanels (GameObject ui) {
		InventoryController inventory = Build.Add<InventoryController>(Canvas("InventoryCanvas", ui));
		inventory.closeButton.AddComponent<Button>().onClick.AddPersistentListener(inventory, "Close");
		GameObject grid = Build.Obj("Slots", inventory.gameObject);
		for (int i = 0; i < 24; i++) InventoryManager.Instance.slots.Add(Slot(grid, "slot" + i, SlotType.notequippable, InvSlotType.Inventory).gameObject);
		EquipmentController equipment = Build.Add<EquipmentController>(Canvas("EquipmentCanvas", ui));
		equipment.scenesAllowedIn = new List<string> { "Town", "Battle", "Victory", "Defeat" };
		equipment.equipmentPanels = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject p = Build.Obj("EquipmentPanel" + i, equipment.gameObject);
			p.tag = "EquipmentPanel" + i;
			EquipmentPanel ep = Build.Add<EquipmentPanel>(p);
			foreach (var f in new[] { ("helmetSlot", SlotType.head), ("armorSlot", SlotType.body), ("hand1Slot", SlotType.weapon1), ("hand2Slot", SlotType.weapon2),
				("beltSlot", SlotType.belt), ("necklaceSlot", SlotType.necklace), ("ring1Slot", SlotType.ring), ("ring2Slot", SlotType.ring2),
				("gloveSlot", SlotType.hands), ("bootSlot", SlotType.legs) }) {
				InventorySlot slot = Slot(p, f.Item1.Replace("Slot", "slot") + i, f.Item2, InvSlotType.Equipment);
				slot.ep = ep; slot.qtyValue = 1; // an equipment slot holds one (setQuantity)
				typeof(EquipmentPanel).GetField(f.Item1).SetValue(ep, slot);
			}
			equipment.equipmentPanels[i] = p;
			p.SetActive(false);
		}
		Build.Prefab("InventoryFullCanvas", () => {
			GameObject full = Canvas("InventoryFullCanvas", null);
			Build.Label(full, "Message", "Your inventory is full!");
			full.AddComponent<DisableDestroyOnTimer>().timer = 2f;
			return full;
		});
	}
	static InventorySlot Slot (GameObject parent, string name, SlotType type, InvSlotType invType) {
		GameObject go = Build.Obj(name, parent, true);
		go.AddComponent<Image>();
		InventorySlot slot = Build.Add<InventorySlot>(go);
		slot.slotType = type; slot.invSlotType = invType;
		go.AddComponent<Draggable>();
		slot.sellBtn.AddComponent<Button>().onClick.AddPersistentListener(slot, "sellButton");
		return slot;
	}

	/// <summary>The tooltip panel (ToolTip) in the tooltip canvas, shown through its own CanvasGroup
	/// (cgTooltip); the texts only weapons and equipment fill sit in equipmentOnly, the others in itemOnly.</summary>
	static void ItemToolTip (GameObject ui) {
		ToolTipCanvasController canvas = ui.GetComponentInChildren<ToolTipCanvasController>(true);
		GameObject panel = Build.Obj("ToolTip", canvas.gameObject);
		canvas.cgTooltip = panel.AddComponent<CanvasGroup>();
		ToolTip tip = Build.Add<ToolTip>(panel);
		foreach (Component c in new Component[] { tip.levelValue, tip.mainStatLabel, tip.mainStatValue, tip.weaponType, tip.pesos1, tip.mainStatIconATK.transform, tip.mainStatIconDEF.transform })
			c.transform.SetParent(tip.equipmentOnly.transform, false);
		foreach (Component c in new Component[] { tip.itemDescription, tip.itemCooldown, tip.pesos2 }) c.transform.SetParent(tip.itemOnly.transform, false);
	}
}
