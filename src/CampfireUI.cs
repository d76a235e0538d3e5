/*
 * Drives one campfire slot in the lobby, showing an adventurer's name and level with a change
 * button, or an add button when the slot is empty. Either click stores the chosen party position
 * in LobbyMenuController, pans the camera right to the character select marker and, half a second
 * later, shows the character select panel. The change path also spawns a dummy of the current
 * adventurer and records its type so character select buttons can hide the select button for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CampfireUI : MonoBehaviour
{
    public Text level;
    public Text levelLabel;
    public Text adventurerName;
    public GameObject changeButton;
    public GameObject addButton;
    public GameObject dummyPosition;
    public GameObject dummy;
    public CanvasGroup cg;

    // Start is called before the first frame update
    void Start()
    {
        cg =GetComponent<CanvasGroup>();
    }

    public void addAdventurerClicked(int ap)
    {
        AudioManager.Instance.playClip(AudioClip.click);
        LobbyMenuController.Instance.adventurerPositionChosen = GameManager.Instance.formalAdventurerPosition(ap);
        LobbyMenuController.Instance.clearDummy();
        moveToRight();

        LobbyMenuController.Instance.isChangeAdventurer = false;
        CharacterSelectController.Instance.SetChoosableAllButtons();
    }

    public void changeAdventurerClicked(int ap)
    {
        AudioManager.Instance.playClip(AudioClip.click);
        moveToRight();
        LobbyMenuController.Instance.adventurerPositionChosen = GameManager.Instance.formalAdventurerPosition(ap); ;
        // Clears any earlier dummy before spawning the current adventurer's, so only one stays.
        LobbyMenuController.Instance.clearDummy();
        Adventurer adv = GameManager.Instance.getAdventurer(ap);
        LobbyMenuController.Instance.createCharSelectDummy(adv.adventurerType);

        // Flag and type are read by CharSelectButton.SetChoosable, which hides the select button
        // for the adventurer being replaced.
        LobbyMenuController.Instance.isChangeAdventurer = true;
        LobbyMenuController.Instance.recentlyChosenType = adv.adventurerType;
        CharacterSelectController.Instance.SetChoosableAllButtons();
    }

    private IEnumerator cameraArrived()
    {
        yield return new WaitForSeconds(0.5f);
        // After 0.5 s the scrolling camera takes over again, although the 5x follow speed set in
        // moveToRight lasts 2 s.
        CameraManager.Instance.scrollingCameraSlowdown();
        CameraManager.Instance.followTarget(null, false);
        LobbyMenuController.Instance.cgCharacterSelect.alpha = 1f;
        LobbyMenuController.Instance.cgCharacterSelect.blocksRaycasts = true;
    }

    private void moveToRight()
    {
        // Hides the lobby menu and stops it taking clicks while the camera moves.
        LobbyMenuController.Instance.cg.alpha = 0f;
        LobbyMenuController.Instance.cg.blocksRaycasts = false;
        CameraManager.Instance.CallSmoothFollowAlterSpeed(5f, 2f);
        CameraManager.Instance.followTarget(LobbyMenuController.Instance.rightCamMarker, true);
        CameraManager.Instance.updateScrollingCamera(LobbyMenuController.Instance.rightCamMarker.transform.position);
        StartCoroutine(cameraArrived());
    }
    public void setOccupied(Adventurer _adventurer)
    {

        // The change and add buttons are shown one at a time, never together.
        changeButton.SetActive(true);
        adventurerName.text = GameManager.Instance.formalAdventurerName(_adventurer.adventurerType);
        level.text = _adventurer.baseStats.xpLevel.ToString();
        levelLabel.text = "LEVEL";
        addButton.SetActive(false);
    }

    public void setEmpty()
    {
        changeButton.SetActive(false);
        addButton.SetActive(true);
        level.text = string.Empty;
        adventurerName.text = string.Empty;
        levelLabel.text = string.Empty;
    }

}
