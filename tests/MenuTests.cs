/*
 * Opens and closes each menu-bar panel and checks that Equipment and Skills exclude each other. It
 * then sets the sound and music sliders and checks the volumes applied at once, in the lobby and
 * after a restart.
 */
using System;
using Xunit;

public class MenuTests {
	[Fact]
	public void MenuBarPanelsToggleAndSoundLevelsAreAppliedSavedAndLoaded () {
		using (Game g = new Game()) {
			g.Run("click ClickAnywhereToStart", "wait 3");
			Assert.Contains("sound music eternalfarmland", g.Show());
			var panels = new (string button, Func<bool> isOpen)[] {
				("Inventory", () => InventoryController.Instance.isOpen), ("Skills", () => SkillsCanvasController.Instance.isOpen),
				("Settings", () => SettingsController.Instance.isOpen), ("Inbox", () => InboxController.Instance.isOpen),
				("Quests", () => QuestJournalCanvas.Instance.isOpen), ("Equipment", () => EquipmentController.Instance.isOpen) };
			foreach (var p in panels) {
				g.Run("click " + p.button);
				Assert.True(p.isOpen(), p.button);
				g.Run("click " + (p.button == "Quests" ? "CloseJournal" : p.button)); // the journal hides the menu bar
				Assert.False(p.isOpen(), p.button);
			}
			g.Run("click Inventory", "click Skills");
			Assert.Contains("Text: Adventure Seeker Connor\n  skillName: quick_strike", g.Show());
			g.Run("click Equipment");
			Assert.False(SkillsCanvasController.Instance.isOpen);
			Assert.DoesNotContain("quick_strike", g.Show());

			g.Run("click Equipment", "click Inventory", "click Settings", "slide soundSlider 0.5", "slide musicSlider 0.4", "wait 1.1", "click Inventory");
			// A sound slider at 0.5 gives the effects a volume of 0.35, while music and ambience
			// follow the music slider's 0.4.
			Assert.Contains("sound sfx 17 (volume 0.35)", g.Show());
			Assert.Contains("sound music eternalfarmland (volume 0.4)\n  sound ambience day (volume 0.4)", g.Show());
			g.Run("click Lobby", "wait 3");
			Assert.InRange(BackgroundMusicManager.Instance.audioSource.volume, 0.4f, 0.43f);

			using (Game again = g.Restart()) {
				// Checked before the start click, so the saved effects volume is already applied
				// when the game boots.
				Assert.Equal(0.35f, UnityEngine.Object.FindObjectOfType<AudioManager>().GetComponent<UnityEngine.AudioSource>().volume, 3);
				again.Run("click ClickAnywhereToStart", "wait 3", "click Settings");
				// After the restart the music sits in the same range, and both sliders show what
				// was saved.
				Assert.InRange(BackgroundMusicManager.Instance.audioSource.volume, 0.4f, 0.43f);
				Assert.Equal(0.5f, SettingsController.Instance.soundSlider.value, 3);
				Assert.Equal(0.4f, SettingsController.Instance.musicSlider.value, 3);
			}
		}
	}
}
