using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pop-up of a turned-in quest: NPCManager.QuestCompletePopUp fills the rewards and puts a
/// SimpleItemIcon per rewarded item in itemContainer.
/// </summary>
public class QuestRedeemedCanvas : MonoBehaviour
{
    public Text pesos;
    public Text xp;
    public Text crowns;
    public GameObject itemContainer;
}
