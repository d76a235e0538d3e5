/*
 * Tests talks with townspeople by walking the lead near them and clicking. The first click greets,
 * the next opens the menu, and replies change the amity stored in NPCManager. Each test seeds
 * Random so the talk repeats from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TalkTests {
	/// <summary>Holds the arrow key until the lead stands `stop` units short of the townsperson.</summary>
	internal static void WalkTo (Game g, string npc, string key, float stop = 2f) {
		Adventurer lead = GameManager.Instance.GetLeadAdventurer();
		float distance = Vector3.Distance(lead.transform.position, GameObject.Find(npc).transform.position);
		Host.Hold(key, (distance - stop) / lead.GetComponent<LeadingAdventurer>().speed);
	}
	/// <summary>
	/// Reads amity from the first NPCInformation entry with that name; First throws if no entry
	/// matches.
	/// </summary>
	static int Amity (string npc) { return NPCManager.Instance.NPCInformation.First(n => n.NPCname == npc).amity; }

	[Fact]
	public void GreetingMenuReplyAndLeave () {
		using (Game g = new Game(withServer: false)) {
			// Fixing Unity's random seed makes the talk's random choices the same on every run.
			Random.InitState(8);
			g.Run("click ClickAnywhereToStart", "wait 2", "click Old Tom", "wait 1");
			// From the spawn the click reaches no one, so no greeting shows until WalkTo brings
			// the lead close.
			Assert.DoesNotContain("message:", g.Show());
			WalkTo(g, "Old Tom", "right");
			g.Run("click Old Tom", "wait 1");
			string greeting = g.Show();
			Assert.Contains("message: Good day to you, traveller.", greeting);
			Assert.DoesNotContain("Text: Inventory", greeting);
			Assert.Contains("Old Tom", NPCManager.Instance.NPCsMet);
			Assert.False(GameObject.Find("Old Tom").GetComponent<NPCController>().allowMovement);
			g.Run("click Old Tom", "wait 1");
			Assert.Contains("amityText: 50% Amity", g.Show());
			g.Run("click Talk", "wait 1.5", "click ButtonQuest", "wait 1", "click Old Tom", "wait 0.5", "click ButtonResponse", "wait 0.2");
			string reply = g.Show();
			Assert.Contains("amityUpAmountText: +5% amity", reply);
			Assert.Contains("amityText: 55% Amity", reply);
			// The reply also adds 5 to the stored amity, so 50 becomes 55.
			Assert.Equal(55, Amity("Old Tom"));
			g.Run("wait 1", "click Old Tom", "wait 2");
			Assert.DoesNotContain("NPCName", g.Show());

			WalkTo(g, "Farmer Rosa", "left");
			g.Run("click Farmer Rosa", "wait 1");
			Assert.Contains("message: Hello there! Mind the crows.", g.Show());
			g.Run("click Farmer Rosa", "wait 1", "click Leave", "wait 2");
			string town = g.Show();
			Assert.DoesNotContain("NPCName", town);
			Assert.Contains("Text: Inventory", town);
			NPC rosa = GameObject.Find("Farmer Rosa").GetComponent<NPC>();
			// After Leave, Rosa may move again, the alpha checked next is back to 1, and the
			// camera follows the lead's marker again.
			Assert.True(rosa.GetComponent<NPCController>().allowMovement);
			Assert.Equal(1f, rosa.qnc.cg.alpha);
			Assert.Equal(GameManager.Instance.leadingAdventurerCameraMarker, CameraManager.Instance.smoothFollow.target);
		}
	}

	[Fact]
	public void FinalReplyChangesAmityOnceEndsTheTalkAndTheNextTalkIsItsOwn () {
		using (Game g = new Game(withServer: false)) {
			Random.InitState(8);
			g.Run("click ClickAnywhereToStart", "wait 2");
			WalkTo(g, "Old Tom", "right");
			g.Run("click Old Tom", "wait 1", "click Old Tom", "wait 1", "click Talk", "wait 1.5", "click ButtonQuest", "wait 1", "click Old Tom", "wait 0.5");
			// The second response lowers amity by 5, from 50 to 45, and ends the talk without
			// another click.
			g.Run("click ButtonResponse#2", "wait 2");
			Assert.Equal(45, Amity("Old Tom"));
			Assert.DoesNotContain("NPCName", g.Show());
			WalkTo(g, "Farmer Rosa", "left");
			g.Run("click Farmer Rosa", "wait 1", "click Farmer Rosa", "wait 1");
			string menu = g.Show();
			Assert.Contains("message: Hello there! Mind the crows.", menu);
			Assert.Contains("role: Farmer", menu);
			// No response text from Old Tom's talk is left in Rosa's menu.
			Assert.DoesNotContain("responseText", menu);
		}
	}
}
