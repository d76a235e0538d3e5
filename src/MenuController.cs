/*
 * Handles the menu bar's buttons: each plays a click sound and toggles another controller's menu
 * through that controller's singleton. toggleMenu shows or hides the whole bar through its
 * CanvasGroup. The instance is found with FindObjectOfType on first access and cached after that.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject lobbyArrow;

    public CanvasGroup cg;
    static MenuController _instance;
    public static MenuController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuController>();
            }

            return _instance;
        }
    }

    void Start()
    {
        // Replaces any CanvasGroup assigned in the inspector with the one on this object, so a
        // toggleMenu call made before Start uses the inspector value.
        cg = GetComponent<CanvasGroup>();
    }

    public void equipmentClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        EquipmentController.Instance.toggleMenu();

        // Equipment is shown alongside the inventory, so the inventory is opened when closed and
        // never closed here.
        if (!InventoryController.Instance.isOpen)
        {
            InventoryController.Instance.toggleMenu(true);
        }
    }

    public void inventoryClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        InventoryController.Instance.toggleMenu();
    }

    public void settingsClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        SettingsController.Instance.toggleMenu();
    }

    public void InboxClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        InboxController.Instance.toggleMenu();
    }

    public void lobbyClicked()
    {
        // Settings is closed first so it is not left open when the lobby scene loads.
        if (SettingsController.Instance.isOpen)
        {
            SettingsController.Instance.toggleMenu(false);
        }

        AudioManager.Instance.playClip(AudioClip.click);

        GameManager.Instance.CallLoadSceneNow("AdventurerLobby", true);
    }

    public void ToggleLobbyArrow(bool b)
    {
        lobbyArrow.SetActive(b);
    }

    public void skillsClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        SkillsCanvasController.Instance.toggleMenu();
    }

    public void QuestsClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        QuestJournalCanvas.Instance.toggleMenu();
    }

    public void toggleMenu(bool b)
    {
        // Hidden means invisible and also ignoring clicks and input; showing restores all three
        // settings.
        if(!b)
        {
            cg.alpha = 0;
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }
        else
        {
            cg.alpha = 1;
            cg.blocksRaycasts = true;
            cg.interactable = true;
        }
    }
}
