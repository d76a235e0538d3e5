/*
 * Runs the lobby's character select screen: it fills a panel with buttons from the
 * charSelectButton resource and, on confirm, updates the chosen campfire slot through
 * LobbyMenuController and GameManager. The slot position, chosen type, dummy name and change flag
 * are read from LobbyMenuController, so they must be set before selectClicked runs. Confirm and
 * back both end in returnToLeft, which hides this screen, pans the camera left and hands input
 * back to the lobby half a second later.
 */
using UnityEngine;
using System.Collections;
public class CharacterSelectController : MonoBehaviour {

    public GameObject charSelectPanel;
    public GameObject selectButton;
    public CanvasGroup cg;

    //singleton
	private static CharacterSelectController _instance;
	public static CharacterSelectController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<CharacterSelectController>();
			}
			return _instance;
		}
	}

    /// <summary>
    /// When changing an adventurer, the old dummy and party member are removed first, so choosing
    /// Empty clears the slot; otherwise a new adventurer is added at the chosen position and its
    /// dummy is created at the campfire.
    /// </summary>
    public void selectClicked() {
        AudioManager.Instance.playClip(AudioClip.click);
        CampfireUI campfireUI = LobbyMenuController.Instance.getCampfireUI(LobbyMenuController.Instance.adventurerPositionChosen);
        AdventurerType newType = LobbyMenuController.Instance.charSelectAdventurerType;

        //ADVENTURER IS BEING CHANGED
        if (LobbyMenuController.Instance.isChangeAdventurer) {
            print("TODO - SAVE OUT THE ADVENTURER AND REMOVE THEM");
            LobbyMenuController.Instance.clearDummy(newType, campfireUI);
            GameManager.Instance.removeAdventurer(LobbyMenuController.Instance.adventurerPositionChosen);
        }

        //EMPTY CHOSEN - SLOT IS LEFT EMPTY
        if(LobbyMenuController.Instance.charSelectAdventurerType == AdventurerType.Empty) {
            campfireUI.setEmpty();
            returnToLeft();
            return;
        }

        //ADDING A NEW CHARACTER
        Adventurer newAdv = GameManager.Instance.addAdventurer(LobbyMenuController.Instance.adventurerPositionChosen, LobbyMenuController.Instance.charSelectDummyName);
        campfireUI.setOccupied(newAdv);
        LobbyMenuController.Instance.createDummy(campfireUI, newType);

        returnToLeft();
    }

    public void backClicked() {
        returnToLeft();
    }

    /// <summary>
    /// This screen stops taking input at once, but the lobby canvas comes back only in
    /// cameraArrived, so neither screen takes input while the camera moves.
    /// </summary>
    private void returnToLeft() {
        AudioManager.Instance.playClip(AudioClip.wave);
        LobbyMenuController.Instance.cgCharacterSelect.alpha = 0;
        LobbyMenuController.Instance.cgCharacterSelect.blocksRaycasts = false;

        CameraManager.Instance.CallSmoothFollowAlterSpeed(5f, 2f);
        CameraManager.Instance.followTarget(LobbyMenuController.Instance.leftCamMarker, true);
        CameraManager.Instance.updateScrollingCamera(LobbyMenuController.Instance.leftCamMarker.transform.position);
        StartCoroutine(cameraArrived());
    }
    /// <summary>
    /// Waits a fixed 0.5 seconds rather than checking where the camera is.
    /// </summary>
    private IEnumerator cameraArrived() {
        yield return new WaitForSeconds(.5f);
        CameraManager.Instance.scrollingCameraSlowdown();
        CameraManager.Instance.followTarget(null, false);
        LobbyMenuController.Instance.cg.alpha = 1;
        LobbyMenuController.Instance.cg.blocksRaycasts = true;
    }

    public void addCharacterSelectButton(AdventurerType _at) {
        GameObject _obj = (GameObject)Instantiate(Resources.Load("charSelectButton"));
        _obj.transform.parent = charSelectPanel.transform;
        CharSelectButton _css = _obj.GetComponent<CharSelectButton>();
        _css.initialize(_at);
    }
    /// <summary>
    /// A slot counts only when its occupied flag is 1 and its adventurer has the given type, so an
    /// adventurer left in an unoccupied slot is ignored.
    /// </summary>
    public bool IsCharacterInParty(AdventurerType at) {
        if (GameManager.Instance.adventurerSlotOccupied[0] == 1 && GameManager.Instance.adventurer.adventurerType == at) {
            return true;
        }
        else if (GameManager.Instance.adventurerSlotOccupied[1] == 1 && GameManager.Instance.adventurer1.adventurerType == at) {
            return true;
        }
        else if (GameManager.Instance.adventurerSlotOccupied[2] == 1 && GameManager.Instance.adventurer2.adventurerType == at) {
            return true;
        }
        else if (GameManager.Instance.adventurerSlotOccupied[3] == 1 && GameManager.Instance.adventurer3.adventurerType == at) {
            return true;
        }
        return false;
    }
    public void addEmptyCharacterSelectButton() {
        GameObject _obj = (GameObject)Instantiate(Resources.Load("charSelectButton"));
        _obj.transform.parent = charSelectPanel.transform;
        CharSelectButton _css = _obj.GetComponent<CharSelectButton>();
        _css.initialize();
    }
    /// <summary>
    /// Only objects tagged CharacterSelectButton are found, and each must carry a CharSelectButton
    /// component.
    /// </summary>
    public void SetChoosableAllButtons() {
        GameObject[] charS = GameObject.FindGameObjectsWithTag("CharacterSelectButton");
        foreach(GameObject _obj in charS) {
            _obj.GetComponent<CharSelectButton>().SetChoosable();
        }
    }
}
