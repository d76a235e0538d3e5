using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the title and NPC name text fields for a finished quest.
/// </summary>
public class QuestFinishedCanvas : MonoBehaviour {

	public Text title;
	public Text npcName;
}
