/*
 * One entry in the quest journal list. Init labels it, finds its quest in QuestManager's database
 * and turns it green if complete. A click hides the arrow on every tagged journal button, shows
 * this one's and hands the quest to QuestJournalCanvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ButtonQuestJournal : MonoBehaviour {
	public Text questName;
	public Text orderNumber;
	public int questID;
	public GameObject selectorArrow;
	public Quest associatedQuest;
	public Color greenTone;

	public void TurnGreen() {
		this.questName.color = greenTone;
		this.orderNumber.color = greenTone;
	}

	public void Init (string _questName, int _orderNumber, int _questID) {
		questName.text = _questName;
		orderNumber.text = _orderNumber.ToString ();
		questID = _questID;
		// FirstOrDefault leaves associatedQuest null when no quest has this ID, and Clicked then
		// passes that null on.
		associatedQuest = QuestManager.Instance.questDB.Where (x => x.questID == questID).FirstOrDefault ();
		if (QuestManager.Instance.CheckQuestComplete(questID)) {
			TurnGreen();
		}
	}

	public void Hover () {
		AudioManager.Instance.playClip(AudioClip.hover);
	}

	public void ToggleSelectorArrow(bool b)
	{
		selectorArrow.SetActive(b);
	}

	public void Clicked () {
		AudioManager.Instance.playClip(AudioClip.click);
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("ButtonQuestJournal");
		foreach (GameObject go in buttons)
		{
			go.GetComponent<ButtonQuestJournal>().ToggleSelectorArrow(false);
		}
		ToggleSelectorArrow(true);
		QuestJournalCanvas.Instance.SetDisplayedQuest(associatedQuest);
	}
}
