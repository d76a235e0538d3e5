using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skills panel: a tab per party slot naming its adventurer, and a "SkillRow" (a
/// BattleSkillButton) for each skill of the adventurer whose tab is chosen.
/// </summary>
public class SkillsCanvasController : MonoBehaviour
{
    public bool isOpen;
    public CanvasGroup cg;
    /// <summary>
    /// One tab button per party slot, 0 to 3, each with a Text child for the name.
    /// </summary>
    public GameObject[] adventurerTabs;
    public GameObject skillContainer;

    private Adventurer[] tabAdventurers = new Adventurer[4];
    private Adventurer shownAdventurer;

    private static SkillsCanvasController _instance;

    public static SkillsCanvasController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SkillsCanvasController>();
            }
            return _instance;
        }
    }

    public void toggleMenu()
    {
        toggleMenu(!isOpen);
    }

    /// <summary>
    /// Opening closes the equipment, inventory, inbox and bazaar panels, as they close this one.
    /// </summary>
    public void toggleMenu(bool shouldOpen)
    {
        if (isOpen != shouldOpen)
        {
            AudioManager.Instance.playClip(AudioClip.slide);
        }
        if (!isOpen && shouldOpen)
        {
            EquipmentController.Instance.toggleMenu(false);
            InventoryController.Instance.toggleMenu(false);
            if (InboxController.Instance.isOpen)
            {
                InboxController.Instance.toggleMenu(false);
            }
            if (BazaarCanvasController.Instance.isOpen)
            {
                BazaarCanvasController.Instance.toggleMenu(false);
            }
        }
        cg.alpha = shouldOpen ? 1f : 0f;
        cg.blocksRaycasts = shouldOpen;
        cg.interactable = shouldOpen;
        isOpen = shouldOpen;
    }

    public void setAllEmpty()
    {
        for (int i = 0; i < adventurerTabs.Length; i++)
        {
            EmptyTab(i);
        }
        ShowSkills(null);
    }

    /// <summary>
    /// Fills the tab of each occupied slot and shows the skills of the first.
    /// </summary>
    public void setAllAdventurerTabs()
    {
        for (int i = 0; i < adventurerTabs.Length; i++)
        {
            if (GameManager.Instance.adventurerSlotOccupied[i] == 1)
            {
                tabAdventurers[i] = GameManager.Instance.getAdventurer(i);
                // Activated first: GetComponentInChildren skips inactive objects.
                adventurerTabs[i].SetActive(true);
                adventurerTabs[i].GetComponentInChildren<Text>().text = tabAdventurers[i].formalName;
            }
        }
        ShowSkills(tabAdventurers.FirstOrDefault(x => x != null));
    }

    public void removeAdventurerTabByAdventurer(Adventurer adventurer)
    {
        for (int i = 0; i < tabAdventurers.Length; i++)
        {
            if (tabAdventurers[i] == adventurer)
            {
                EmptyTab(i);
            }
        }
        if (shownAdventurer == adventurer)
        {
            ShowSkills(null);
        }
    }

    /// <summary>
    /// The tab buttons call this with their slot.
    /// </summary>
    public void TabClicked(int slot)
    {
        AudioManager.Instance.playClip(AudioClip.click);
        ShowSkills(tabAdventurers[slot]);
    }

    private void EmptyTab(int slot)
    {
        tabAdventurers[slot] = null;
        adventurerTabs[slot].SetActive(false);
    }

    private void ShowSkills(Adventurer adventurer)
    {
        shownAdventurer = adventurer;
        foreach (Transform child in skillContainer.transform)
        {
            Destroy(child.gameObject);
        }
        if (adventurer == null) return;

        foreach (Skill skill in adventurer.activeSkills.Concat(adventurer.passiveSkills))
        {
            GameObject row = (GameObject)Instantiate(Resources.Load("SkillRow"));
            row.transform.parent = skillContainer.transform;
            row.transform.localScale = new Vector3(1, 1, 1);
            BattleSkillButton skillButton = row.GetComponent<BattleSkillButton>();
            skillButton.SetIcon(skill, Color.white);
            // SetIcon labels the button with the icon path; the panel names the skill.
            skillButton.skillName.text = skill.name;
        }
    }
}
