using UnityEngine;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour {
    public Text txtPesos;
    public Text txtCrowns;
    public bool isOpen;
    public bool isLocked;
    public bool isLeftSide = true;
    public Animator anim;
    /// <summary>
    /// Assigned in Start, so SetCanvasSorting needs Start to have run first.
    /// </summary>
    Canvas canvas;

    public GameObject closeButton;

    private static InventoryController _instance;

    /// <summary>
    /// Found by scene search on first use and cached; while none exists it returns null and
    /// searches again on the next access.
    /// </summary>
    public static InventoryController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<InventoryController>();
            }
            return _instance;
        }
    }

    void Start(){
        canvas = GetComponent<Canvas>();
        RefreshCrownsText();
        RefreshPesosText();
    }

    void Update(){
        if (!isLocked) {
            if (Input.GetKeyDown("i")) {
                toggleMenu();
            }

            if (Input.GetKeyDown(KeyCode.Space)) {
                // Opens both panels only when both are closed; if either one is open, both close,
                // e.g. equipment open and inventory closed closes the equipment panel.
                if (!Instance.isOpen && !EquipmentController.Instance.isOpen) {
                    EquipmentController.Instance.toggleMenu(true);
                    toggleMenu(true);
                } else {
                    EquipmentController.Instance.toggleMenu(false);
                    toggleMenu(false);
                }
            }
        }
    }
    public void Close()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        toggleMenu(false);
    }

    public void toggleMenu()
    {
        if (isLeftSide) {
            if (isOpen) {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("HideInventoryLeft", 0f);
                isOpen = false;
            } else {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("InventoryFromLeft", 0f);
                SkillsCanvasController.Instance.toggleMenu(false);
                isOpen = true;
            }
        } else {
            if (isOpen) {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("HideInventoryRight", 0f);
                isOpen = false;
            } else {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("InventoryFromRight", 0f);
                SkillsCanvasController.Instance.toggleMenu(false);
                isOpen = true;
            }
        }
    }

    /// <summary>
    /// Acts only on a real change: when isOpen already equals shouldOpen no sound or animation
    /// plays, so callers can force a state without tracking it.
    /// </summary>
    public void toggleMenu(bool shouldOpen) {
        if (isLeftSide) {
            if (isOpen && !shouldOpen) {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("HideInventoryLeft", 0f);
            }
            if (!isOpen && shouldOpen) {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("InventoryFromLeft", 0f);
                SkillsCanvasController.Instance.toggleMenu(false);    
            }
        } else {
            if (isOpen && !shouldOpen) {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("HideInventoryRight", 0f);
            }
            if (!isOpen && shouldOpen) {
                AudioManager.Instance.playClip(AudioClip.slide);
                anim.CrossFade("InventoryFromRight", 0f);
                SkillsCanvasController.Instance.toggleMenu(false);
            }
        }
        isOpen = shouldOpen;
    }

    /// <summary>
    /// Snaps to the hidden idle clip without checking isOpen, so the sound plays even if the panel
    /// was already closed.
    /// </summary>
    public void Hide()
    {
        AudioManager.Instance.playClip(AudioClip.slide);
        anim.CrossFade("InventoryHiddenIdle", 0f);
        isOpen = false;
    }

    public void SetCanvasSorting(int order)
    {
        canvas.sortingOrder = order;
    }

    public void InventoryFull()
    {
        UIManager.Instance.instantiateCanvas(CanvasType.InventoryFull);
    }

    //TEXT UPDATES

    public void RefreshPesosText()
    {
        // Shows the value at call time; code that changes pesos must call this again, as
        // sellButton does.
        txtPesos.text = GameManager.Instance.pesos.ToString();
    }

    public void RefreshCrownsText()
    {
        txtCrowns.text = GameManager.Instance.crowns.ToString();
    }

}
