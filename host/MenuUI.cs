// The host's menu bar and the panels it opens that have no other home: skills and settings.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void MenuBar (GameObject ui) {
		GameObject bar = Canvas("MenuBar", ui);
		MenuController menu = Build.Add<MenuController>(bar);
		menu.cg.alpha = 0f;
		Build.Button(bar, "Equipment", menu, "equipmentClicked");
		Build.Button(bar, "Inventory", menu, "inventoryClicked");
		Build.Button(bar, "Settings", menu, "settingsClicked");
		Build.Button(bar, "Inbox", menu, "InboxClicked");
		foreach (string m in new[] { "skillsClicked", "questJournalClicked", "lobbyClicked" })
			if (typeof(MenuController).GetMethod(m) != null) Build.Button(bar, m.Replace("Clicked", "").Substring(0, 1).ToUpper() + m.Replace("Clicked", "").Substring(1), menu, m);
	}

	static void SkillsPanel (GameObject ui) {
		SkillsCanvasController skills = Build.Add<SkillsCanvasController>(Canvas("SkillsCanvas", ui));
		skills.adventurerTabs = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			skills.adventurerTabs[i] = Build.Button(skills.gameObject, "SkillTab" + i, skills, "TabClicked", i).gameObject;
			Build.Label(skills.adventurerTabs[i], "Name");
		}
	}

	static void SettingsPanel (GameObject ui) { Build.Add<SettingsController>(Canvas("SettingsCanvas", ui)); }
}
