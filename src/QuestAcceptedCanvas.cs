using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the text field for the title of an accepted quest.
/// </summary>
public class QuestAcceptedCanvas : MonoBehaviour {

	public Text questTitle;
}
