/*
 * Drives whole game runs to test the save file. State set through scripted input and directly on
 * the manager singletons must survive a restart, a file another handle has locked must not be
 * overwritten, and an empty file must start a fresh game. The Game instances in a test share one
 * data directory, so each quit and restart reads or writes the file that SaveFile returns.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests {
	/// <summary>
	/// Reads the whole save file text from the run's data directory, so that complete saves can be
	/// compared as strings.
	/// </summary>
	static string SaveFile (Game g) { return File.ReadAllText(Path.Combine(g.DataDir, "ToD_Data_v0.1.0.xml")); }

	[Fact]
	public void QuitSavesEveryFieldAndTheNextRunLoadsThemBack () {
		using (Game g = new Game()) {
			// The scripted inputs put a stack of items, a weapon and an equipment piece into the
			// inventory, then drag slot2 onto armorslot0, which the Leather Vest check below
			// expects as equipped gear.
			g.Run("click ClickAnywhereToStart", "wait 0.5", "key q", "type Number 0", "gui Add Item", "gui Add Item", "type Number 2", "gui Add Weapon",
				"type Number 1", "gui Add Equipment", "key q", "key e", "drag slot2 armorslot0");
			GameManager gm = GameManager.Instance;
			gm.unlockAdventurer(AdventurerType.SorceressZakira, true);
			gm.addAdventurer(AdventurerPosition.one, "Sorceress Zakira");
			gm.adventurer.baseStats.xpLevel = 3;
			gm.incPesos(250);
			gm.currentTownMap = TownMap.BellyOfTheBeast; gm.previousTownMap = TownMap.TravelersRoad;
			gm.registerEnemyDeath(3); gm.RegisterBattleComplete(BattleMap.BlueberryGardens); gm.AddBattleScene(BattleMap.ShrineOfBones);
			gm.incQuestCompleteCounter(4); gm.itemCollectedCounter.Add(new Counter { item = 2, itemName = "Tomato" }); gm.questNotifiedCounter.Add(5);
			NPCManager.Instance.NPCsMet.Add("Farmer");
			object quest = new Quest { questID = 6, questTitle = "Weeds", npcOwner = "Farmer" };
			// The quest is held as object so FieldInfo.SetValue changes the same instance even if
			// Quest is a value type; the cast on the next line then adds that instance.
			foreach (var f in typeof(Quest).GetFields().Where(f => f.FieldType.IsGenericType)) f.SetValue(quest, System.Activator.CreateInstance(f.FieldType)); // lists as the inspector gives them
			QuestManager.Instance.acceptedQuests.Add((Quest)quest);
			AudioManager.Instance.soundLevel = 0.3f; AudioManager.Instance.musicLevel = 0.4f;
			gm.steamUserName = "Tester";
			InboxController.Instance.pesosInbox.Add(new InboxPesos { icon = "Weapons/OakStaff", name = "Oak Staff", pesos = 20 });
			InboxController.Instance.weaponInbox.Add(InventoryManager.Instance.weaponsDB[1]);
			g.Run("wait 2"); // Zakira gets her default weapon

			// Restart ends this run, and the test expects that quit to write the save that g2 then
			// loads.
			Game g2 = g.Restart();
			string saved = SaveFile(g2);
			Assert.Contains("<weaponInbox><Weapon><ID>1</ID>", saved);
			g2.Run("wait 1"); // the inventory comes back 1.5 s after the load, the gear 2 s
			// saved again, the loaded game gives the same file; a save made in BellyOfTheBeast resumes in Ranalong
			_GameSaveLoad.Instance.save();
			Assert.Equal(saved.Replace(">BellyOfTheBeast<", ">Ranalong<"), SaveFile(g2));
			gm = GameManager.Instance;
			// Connor stays the lead and Zakira, added at position one, loads as the second
			// adventurer.
			Assert.Equal(new[] { "Adventure Seeker Connor", "Sorceress Zakira" }, new[] { gm.adventurer.formalName, gm.adventurer1.formalName });
			Assert.Equal(new[] { "Leather Vest" }, gm.adventurer.equippedEquipment.Select(e => e.name));
			Assert.Equal(250, gm.pesos);
			// Two Add Item presses with the same number stack in slot0 with quantity 2.
			Assert.Equal(new[] { 2, 1 }, new[] { "slot0", "slot1" }.Select(s => Host.Find(s).GetComponent<InventorySlot>().qtyValue));
			Assert.Equal("Iron Sword", Host.Find("slot1").GetComponent<InventorySlot>().occupiedWeapon.name);
		}
	}

	[Fact]
	public void ASaveFileThatCantBeReadIsNotOverwrittenOnQuit () {
		using (Game g = new Game()) {
			g.Run("click ClickAnywhereToStart", "wait 1");
			GameManager.Instance.incPesos(250);
			Host.Quit();
			Game again;
			// FileShare.None keeps the file locked while the second game starts, so its load can't
			// read the file and it begins with 0 pesos.
			using (new FileStream(Path.Combine(g.DataDir, "ToD_Data_v0.1.0.xml"), FileMode.Open, FileAccess.Read, FileShare.None)) {
				again = new Game(dataDir: g.DataDir, server: g.Server);
				again.Run("click ClickAnywhereToStart", "wait 1");
				Assert.Equal(0, GameManager.Instance.pesos);
			}
			// This restart quits the run that failed to load; the 250 pesos checked below show
			// that quit left the file as it was.
			again = again.Restart();
			again.Run("click ClickAnywhereToStart", "wait 1");
			Assert.Equal(250, GameManager.Instance.pesos);
		}
	}

	[Fact]
	public void AnEmptySaveFileStartsANewGameThatSavesAndLoads () {
		using (Game g = new Game()) {
			float sound = AudioManager.Instance.soundLevel, music = AudioManager.Instance.musicLevel;
			Host.Quit();
			File.WriteAllText(Path.Combine(g.DataDir, "ToD_Data_v0.1.0.xml"), "");
			Game again = new Game(dataDir: g.DataDir, server: g.Server);
			// Walking right and clicking Old Tom gets a greeting, so the game runs normally after
			// the empty load.
			again.Run("click ClickAnywhereToStart", "wait 1", "hold d 5", "click Old Tom", "wait 1");
			Assert.Contains("message: Good day to you, traveller.", again.Show());
			// The audio levels match those of the first fresh run, so the empty file left the
			// defaults in place.
			Assert.Equal(new[] { sound, music }, new[] { AudioManager.Instance.soundLevel, AudioManager.Instance.musicLevel });
			// Two restarts make the new game save and load twice in a row before the checks.
			for (int i = 0; i < 2; i++) again = again.Restart();
			again.Run("click ClickAnywhereToStart", "wait 1");
			Assert.Equal("Adventure Seeker Connor", GameManager.Instance.adventurer.formalName);
			Assert.Equal(new[] { AdventurerType.AdventureSeekerConnor }, GameManager.Instance.adventurersOwned);
		}
	}
}
