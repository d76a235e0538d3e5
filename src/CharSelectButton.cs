/*
 * One button in the character select list, bound either to an adventurer type or to an empty slot.
 * Clicking stores the type in LobbyMenuController, spawns a preview dummy for a real type and
 * shows or hides the shared select button depending on whether that adventurer is already in the
 * party.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharSelectButton : MonoBehaviour
{
    public Text adventurerName;
    public Text adventurerLevel;
    public Image adventurerIcon;
    public AdventurerType adventurerType;

    public void initialize(AdventurerType at)
    {
        adventurerName.text = GameManager.Instance.formalAdventurerName(at);
        adventurerLevel.text = "Level " + AdventurerManager.Instance.GetAdventurerLevel(at);

        // The sprite is found in Resources by the formal name plus " Icon"; Resources.Load returns
        // null when no such sprite exists.
        string imageName = GameManager.Instance.formalAdventurerName(at) + " Icon";
        adventurerIcon.sprite = Resources.Load<Sprite>(imageName);
        adventurerType = at;
    }

    public void initialize()
    {
        adventurerType = AdventurerType.Empty;
        adventurerName.text = "Empty";
        adventurerLevel.text = string.Empty;
        adventurerIcon.enabled = false;
    }
    public void clicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        LobbyMenuController.Instance.clearDummy();
        LobbyMenuController.Instance.charSelectAdventurerType = adventurerType;
        SetSelectButton();
        // SetSelectButton runs first so the select button is updated even for the empty slot,
        // which gets no dummy.
        if (adventurerType == AdventurerType.Empty) return;

        LobbyMenuController.Instance.createCharSelectDummy(adventurerType);
    }
    public void SetSelectButton()
    {
        // Empty always allows selection; a real type does only when it is not already in the
        // party.
        if (adventurerType == AdventurerType.Empty)
        {
            CharacterSelectController.Instance.selectButton.SetActive(true);
        }
        else
        {
            if (CharacterSelectController.Instance.IsCharacterInParty(adventurerType) == true)
            {
                CharacterSelectController.Instance.selectButton.SetActive(false);
            }
            else
            {
                CharacterSelectController.Instance.selectButton.SetActive(true);
            }
        }
    }

    public void SetChoosable()
    {
        // Only hides the button, when this type is the one being replaced; it never shows it.
        if (LobbyMenuController.Instance.isChangeAdventurer && adventurerType == LobbyMenuController.Instance.recentlyChosenType)
        {
            print("match!!!!!!!+" + adventurerType);
            CharacterSelectController.Instance.selectButton.SetActive(false);
        }
    }
}
