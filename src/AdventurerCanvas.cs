/*
 * Keeps references to adventurer panels, exposes a lazily found scene instance, and shows or hides
 * one panel at a time by array index.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventurerCanvas : MonoBehaviour
{
    public AdventurerPanel adventurerPanel0;
    public AdventurerPanel adventurerPanel1;
    public AdventurerPanel adventurerPanel2;
    public AdventurerPanel adventurerPanel3;

    public GameObject[] adventurerPanels;
    public CanvasGroup cg;
    static AdventurerCanvas _instance;
    /// <summary>
    /// Searches the scene only while the cached field is null, so it returns null and searches
    /// again on each access until an AdventurerCanvas exists.
    /// </summary>
    public static AdventurerCanvas Instance
	{
		get
		{
			if (_instance == null) {
				_instance = FindObjectOfType<AdventurerCanvas> ();
			}
			return _instance;
		}
	}
    /// <summary>
    /// The index must lie within adventurerPanels, or the array access throws.
    /// </summary>
    public void ToggleAPanel(int index, bool isActive)
    {
        adventurerPanels[index].SetActive(isActive);
    }

}
