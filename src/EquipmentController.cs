/*
 * Slides the equipment panel in and out with an Animator and keeps isOpen in step with it. Opening
 * it closes the inbox, bazaar and skills menus, and the bool overload also opens or closes the
 * inventory with it. The E key toggles the panel only when the panel is not locked and the current
 * scene is listed in scenesAllowedIn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentController : MonoBehaviour {
    public bool isOpen;
    public bool isLocked;
    public Animator anim;
    private Canvas canvas;
    public GameObject[] equipmentPanels;

    private static EquipmentController _instance;

    public List<string> scenesAllowedIn = new List<string>();

    public static EquipmentController Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<EquipmentController>();
            }
            return _instance;
        }
    }

    // Use this for initialization
    private void Start() {
        canvas = GetComponent<Canvas>();
    }

    // Update is called once per frame
    private void Update() {
        if (!isLocked) {
            // The scene name must match an entry in scenesAllowedIn exactly.
            if ((Input.GetKeyDown("e")) && scenesAllowedIn.Contains(Application.loadedLevelName)) {
                toggleMenu();
            }
        }
    }

    public void toggleMenu() {
        AudioManager.Instance.playClip(AudioClip.slide);
        if (isOpen) {
            anim.CrossFade("HideEquipmentLeft", 0f);
            isOpen = false;
        }
        else {
            anim.CrossFade("EquipmentFromLeft", 0f);
            if (InboxController.Instance.isOpen) {
                InboxController.Instance.toggleMenu(false);
            }
            if (BazaarCanvasController.Instance.isOpen) {
                BazaarCanvasController.Instance.toggleMenu(false);
            }
            // The skills menu is closed whether or not it was open, and the inventory is left as
            // it is.
            SkillsCanvasController.Instance.toggleMenu(false);

            isOpen = true;
        }
    }

    public void Close() {
        AudioManager.Instance.playClip(AudioClip.click);
        // If the panel is already closed, only the click plays.
        toggleMenu(false);
    }

    public void toggleMenu(bool shouldOpen) {
        // Each branch runs only when the state actually changes. A call that asks for the current
        // state plays no sound and runs no animation, and it only sets isOpen again.
        if (isOpen & !shouldOpen) {
            InventoryController.Instance.toggleMenu(false);
            AudioManager.Instance.playClip(AudioClip.slide);
            anim.CrossFade("HideEquipmentLeft", 0f);
        }

        if (!isOpen & shouldOpen) {
            InventoryController.Instance.toggleMenu(true);
            if (InboxController.Instance.isOpen) {
                InboxController.Instance.toggleMenu(false);
            }
            if (BazaarCanvasController.Instance.isOpen) {
                BazaarCanvasController.Instance.toggleMenu(false);
            }
            AudioManager.Instance.playClip(AudioClip.slide);
            anim.CrossFade("EquipmentFromLeft", 0f);
            SkillsCanvasController.Instance.toggleMenu(false);
        }

        // isOpen is set after both branches, so the checks above compare the old state against the
        // request.
        isOpen = shouldOpen;
    }

    public void ToggleAPanel(int index, bool isActive) {
        // The index must lie within equipmentPanels.
        equipmentPanels[index].SetActive(isActive);
    }

    public void SetCanvasSorting(int order) {
        // canvas is cached in Start, so this must not be called before Start has run.
        canvas.sortingOrder = order;
    }
}
