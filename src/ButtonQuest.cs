/*
 * Quest button in an NPC dialogue menu. A click looks up the quest's status with the current NPC
 * and starts the opening dialogue, the completion dialogue or the mid-quest greeting, then hides
 * the menu. A 1.5-second coroutine cooldown ignores repeated clicks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonQuest : MonoBehaviour {
	public Text questTitle;
	public int questID;
	public Image icon;
	public Image iconCircle;
	public Color greenTone;
	public bool isCooled = true;

	public void TurnButtonGreen()
	{
		this.questTitle.color = greenTone;
		this.icon.color = greenTone;
		this.iconCircle.color = greenTone;
	}
	
	public void InitButton(Quest quest)
	{
		this.questTitle.text = quest.questTitle;
	}

	public void Clicked()
	{
		if (!isCooled)
			return;	
		// StartCoroutine runs Cooldown up to its first yield at once, so isCooled is already false
		// and a second click within 1.5 seconds returns early.
		StartCoroutine(Cooldown());
		AudioManager.Instance.playClip(AudioClip.click);
		// Only NotStarted and InProgress statuses act; any other status just plays the click.
		QuestStatus status = NPCManager.Instance.CheckQuestStatus(NPCManager.Instance.currentNPC.title, questID);

		
		if (status == QuestStatus.NotStarted){
			// The flag pair true,false is used for a not-started quest; false,true is used below
			// for a completed one.
			NPCManager.Instance.StartQuestsDialogue(this.questID, true, false);
			NPCManager.Instance.activeNPCDialogueCanvas.ToggleMenu(false);
		}
		else if (status == QuestStatus.InProgress)
		{
			bool isQuestComplete = QuestManager.Instance.CheckQuestComplete(this.questID);
			Debug.Log ("This quest is complete?:" + isQuestComplete);
			if (isQuestComplete)
			{
				NPCManager.Instance.StartQuestsDialogue(this.questID, false, true);
				NPCManager.Instance.activeNPCDialogueCanvas.ToggleMenu(false);
			}
			else
			{
				Debug.Log ("time to display the mid-quest dialogue");
				NPCManager.Instance.MidQuestGreeting(questID);
				NPCManager.Instance.activeNPCDialogueCanvas.ToggleMenu(false);
			}
		}
	}

	IEnumerator Cooldown() {
		isCooled = false;
		yield return new WaitForSeconds(1.5f);
		isCooled = true;
	}

	public void Hover()
	{
		AudioManager.Instance.Hover();
	}
}
