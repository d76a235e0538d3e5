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
		foreach (string b in new[] { "Equipment", "Inventory", "Skills", "Settings", "Inbox", "Quests", "Lobby" })
			Build.Button(bar, b, menu, b == "Inbox" || b == "Quests" ? b + "Clicked" : b.ToLower() + "Clicked");
		// the arrow that lights over the lobby button when an adventurer is unlocked
		Build.Label(menu.lobbyArrow, "LobbyArrow", "New adventurer! v");
		menu.lobbyArrow.SetActive(false);
		LobbyPrefabs();
	}

	static void SkillsPanel (GameObject ui) {
		SkillsCanvasController skills = Build.Add<SkillsCanvasController>(Canvas("SkillsCanvas", ui));
		skills.adventurerTabs = new GameObject[4];
		for (int i = 0; i < 4; i++) skills.adventurerTabs[i] = Build.Button(skills.gameObject, "SkillTab" + i, skills, "TabClicked", i).gameObject;
		// a skill's row: its icon and name
		Build.Prefab("SkillRow", () => Build.Add<BattleSkillButton>(Build.Obj("SkillRow", null, true)).gameObject);
	}

	static void SettingsPanel (GameObject ui) {
		SettingsController settings = Build.Add<SettingsController>(Canvas("SettingsCanvas", ui));
		Build.Label(settings.gameObject, "Title", "Settings");
		Build.Label(settings.soundSlider.gameObject, "Label", "Sound");
		Build.Label(settings.musicSlider.gameObject, "Label", "Music");
	}

	/// <summary>The day and night ambience of a scene: source 0 day, source 1 night, looping.</summary>
	static void Ambience (GameObject parent) {
		GameObject go = Build.Obj("BackgroundSounds", parent);
		foreach (string c in new[] { "ambience day", "ambience night" }) {
			AudioSource a = go.AddComponent<AudioSource>();
			a.clip = Clip(c); a.loop = true; a.volume = 0f;
		}
		go.AddComponent<BackgroundSounds>();
	}
}
