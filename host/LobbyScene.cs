// The host's "AdventurerLobby" scene (Unity's scene file): the campfire slots and character select, and
// the prefabs they load (character buttons, the adventurers' dummies, the new adventurer banner).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void LobbyScene () {
		// character select, to the right of the campfire
		CharacterSelectController select = Build.Add<CharacterSelectController>(Canvas("CharacterSelectCanvas", null));
		Build.Label(select.gameObject, "Title", "Choose an adventurer");
		select.selectButton = Build.Button(select.gameObject, "Select", select, "selectClicked").gameObject;
		select.selectButton.SetActive(false);
		Build.Button(select.gameObject, "Back", select, "backClicked");

		// the campfire with its four slots
		GameObject lobby = Canvas("LobbyCanvas", null);
		LobbyMenuController lm = lobby.AddComponent<LobbyMenuController>();
		for (int i = 0; i < 4; i++) {
			CampfireUI c = Build.Obj("Campfire" + i, lobby).AddComponent<CampfireUI>();
			c.addButton = Build.Button(c.gameObject, "Add", c, "addAdventurerClicked", i).gameObject;
			c.changeButton = Build.Button(c.gameObject, "Change", c, "changeAdventurerClicked", i).gameObject;
			Build.Wire(c);
			UnityEngine.Object.DestroyImmediate(c.dummy);
			c.dummyPosition.transform.position = new Vector3(-4.5f + 3 * i, 0, 0);
			typeof(LobbyMenuController).GetField("campfireUI" + i).SetValue(lm, c);
		}
		lm.cgCharacterSelect = select.cg;
		lm.leftCamMarker = Build.Obj("LeftCamMarker", null, new Vector3(0, 0, 0));
		lm.rightCamMarker = Build.Obj("RightCamMarker", null, new Vector3(20, 0, 0));
		lm.charSelectDummy = Build.Obj("CharSelectDummy", null, new Vector3(22, 0, 0));
		Build.Wire(lm);
		Build.Button(lobby, "Play", lm, "playClicked");
	}

	/// <summary>The lobby's prefabs, and the banner that an unlock shows in any scene.</summary>
	static void LobbyPrefabs () {
		Build.Prefab("charSelectButton", () => {
			GameObject go = Build.Obj("charSelectButton", null, true);
			go.tag = "CharacterSelectButton";
			CharSelectButton b = Build.Add<CharSelectButton>(go);
			go.AddComponent<Button>().onClick.AddPersistentListener(b, "clicked");
			return go;
		});
		foreach (string name in new[] { "Adventure Seeker Connor", "Sorceress Zakira" })
			Build.Prefab(name + " Dummy", () => {
				// the figure standing by the fire; its label stands for the art
				GameObject go = Build.Obj(name + " Dummy");
				go.AddComponent<MeshRenderer>();
				Prefabs.Skeleton(go, "idle");
				Build.Label(go, "dummy", name);
				return go;
			});
		Build.Prefab("NewAdventurerUnlocked", () => {
			GameObject go = Canvas("NewAdventurerUnlocked", null);
			Build.Label(go, "Title", "New adventurer unlocked!");
			Build.Add<NewAdventurerUnlocked>(go);
			DisableDestroyOnTimer timer = go.AddComponent<DisableDestroyOnTimer>();
			timer.options = DisableDestroyOnTimer.Options.destroy; timer.timer = 5f;
			return go;
		});
	}
}
