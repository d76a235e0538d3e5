// The host's quest journal and tooltip canvases (Unity's scene file).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The journal (opened from the menu bar's Quests button) with its lists and a close button.</summary>
	static void QuestJournalPanel (GameObject ui) {
		QuestJournalCanvas journal = Build.Add<QuestJournalCanvas>(Canvas("QuestJournalCanvas", ui));
		Build.Button(journal.gameObject, "CloseJournal", journal, "toggleMenu", false);
		MenuController menu = ui.GetComponentInChildren<MenuController>();
		if (menu.transform.Find("Quests") == null) Build.Button(menu.gameObject, "Quests", menu, "QuestsClicked");
	}

	/// <summary>The tooltip inside its canvas: the item part (description, cooldown) and the weapon and
	/// equipment part (level, main stat, type) each in its own group.</summary>
	static void ToolTipPanel (GameObject ui) {
		GameObject canvas = Canvas("ToolTipCanvas", ui);
		ToolTipCanvasController controller = canvas.AddComponent<ToolTipCanvasController>();
		GameObject tip = Build.Obj("ToolTip", canvas);
		controller.cgTooltip = tip.AddComponent<CanvasGroup>();
		Build.Wire(controller);
		ToolTip t = tip.AddComponent<ToolTip>();
		t.itemOnly = Build.Obj("itemOnly", tip);
		t.itemDescription = Build.Label(t.itemOnly, "itemDescription");
		t.itemCooldown = Build.Label(t.itemOnly, "itemCooldown");
		t.equipmentOnly = Build.Obj("equipmentOnly", tip);
		t.levelValue = Build.Label(t.equipmentOnly, "levelValue");
		t.mainStatLabel = Build.Label(t.equipmentOnly, "mainStatLabel");
		t.mainStatValue = Build.Label(t.equipmentOnly, "mainStatValue");
		t.weaponType = Build.Label(t.equipmentOnly, "weaponType");
		t.mainStatIconATK = Build.Obj("mainStatIconATK", t.equipmentOnly);
		t.mainStatIconDEF = Build.Obj("mainStatIconDEF", t.equipmentOnly);
		Build.Wire(t);
	}
}
