/*
 * Represents one slot in the inventory or an equipment panel. It holds a reference to whatever it
 * shows, with the type and ID used for lookups, and a count; changeState turns a SlotState into
 * the icon's sprite and alpha and the sell button's visibility. setItem fills the slot and marks
 * it occupied, the quantity methods adjust the count and fall back to empty at zero, pointer
 * events show a tooltip for non-empty slots, and sellButton sells one unit through
 * InventoryManager. Start caches the Image and empties the slot, so other calls must come after
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventorySlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public EquipmentPanel ep;
    Image icon;
    [Tooltip("What image is here when its empty?")]
    public string OriginalIcon = "Lock";
    public GameObject unlock;
    public GameObject newTxt;
    public GameObject sellBtn;
    public Text qty;
    public int qtyValue;
    public SlotType slotType;
    public SlotState slotState;
    public InvSlotType invSlotType;

    /// <summary>
    /// Not cleared when the slot empties; occupiedItemType decides which of the three references is
    /// current.
    /// </summary>
    public Weapon occupiedWeapon;
    public Equipment occupiedEquipment;
    public Item occupiedItem;
    public ItemType occupiedItemType;
    public int occupiedItemID;

    // Use this for initialization
    void Start () {
        icon = GetComponent<Image>();
        changeState(SlotState.empty);
	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Any state other than empty shows the tooltip, and occupiedItemType picks the reference
        // passed to it.
        if (slotState != SlotState.empty)
        {
            ToolTipCanvasController.Instance.ToggleTooltip(true);
            if (occupiedItemType == ItemType.weapon) {
                ToolTip.Instance.SetItem(occupiedWeapon);    
            } else if (occupiedItemType == ItemType.equipment) {
                ToolTip.Instance.SetItem(occupiedEquipment);    
            } else {
                ToolTip.Instance.SetItem(occupiedItem);    
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (slotState != SlotState.empty) {
            ToolTipCanvasController.Instance.ToggleTooltip(false);
        }
    }

    /// <summary>
    /// Locks this slot when the panel's adventurer uses a two-handed weapon; with no panel or
    /// another weapon type it does nothing, and it never unlocks.
    /// </summary>
    public void checkSecondWeaponSlot() {
        if (ep != null) {
            if (ep.adventurer.baseStats.weaponType == WeaponType.twohander) {
                changeState(SlotState.locked);
            }
        }
    }

    /// <summary>
    /// Example: an emptied inventory slot becomes fully transparent with its sell button hidden,
    /// while an empty equipment slot stays opaque showing OriginalIcon; locked shows Lock, or
    /// RedCross for a weapon2 slot. slotState is written last, after the visuals.
    /// </summary>
    public void changeState(SlotState desiredState)
    {
        if (desiredState == SlotState.occupied) {
            icon.color = new Color(1, 1, 1, 1);
            if (invSlotType == InvSlotType.Inventory) {
                sellBtn.SetActive(true);    
            }
        }

        if (desiredState == SlotState.empty) {
            if (invSlotType == InvSlotType.Inventory) {
                // Resets the slot type so an emptied inventory slot no longer counts as
                // equippable.
                slotType = SlotType.notequippable;
                //reset back
                icon.color = new Color(1, 1, 1, 0);
            } else {
                icon.color = new Color(1, 1, 1, 1);
            }
            icon.sprite = Resources.Load<Sprite>(OriginalIcon);
            if (invSlotType == InvSlotType.Inventory) {
                sellBtn.SetActive(false);
            }
        }

        if (desiredState == SlotState.locked) {
            icon.color = new Color(1f, 1f, 1f, 1f);
            icon.sprite = Resources.Load<Sprite>("Lock");
            if (slotType == SlotType.weapon2) {
                icon.sprite = Resources.Load<Sprite>("RedCross");
            }
            if (invSlotType == InvSlotType.Inventory) {
                sellBtn.SetActive(false);
            }
        }

        if (desiredState == SlotState.lockedWithButton) {
            icon.color = new Color(1f, 1f, 1f, 1f);
            if (invSlotType == InvSlotType.Inventory) {
                sellBtn.SetActive(false);    
            }
        }

        slotState = desiredState;
    }

    public Item getItem()
    {
        return null;
    }

    public Weapon getWeapon()
    {
        return null;
    }

    public Equipment getEquipment()
    {
        return null;
    }

    public void setItem(Item _currItem)
    {
        occupiedItem = _currItem;
        occupiedItemType = _currItem.itemType;
        occupiedItemID = _currItem.ID;
        icon.sprite = Resources.Load<Sprite>(_currItem.icon);
        changeState(SlotState.occupied);
        slotType = SlotType.notequippable;
    }

    public void setItem(Weapon _currItem) {
        occupiedWeapon = _currItem;
        occupiedItemType = ItemType.weapon;
        occupiedItemID = _currItem.ID;
        icon.sprite = Resources.Load<Sprite>(_currItem.icon);
        changeState(SlotState.occupied);
        if (invSlotType == InvSlotType.Inventory) {
            // Only inventory slots copy the weapon's slot type; equipment panel slots keep the
            // type they were set up with.
            slotType = _currItem.slotType;    
        }
    }

    public void setItem(Equipment _currItem) {
        occupiedEquipment = _currItem;
        occupiedItemType = ItemType.equipment;
        occupiedItemID = _currItem.ID;
        icon.sprite = Resources.Load<Sprite>(_currItem.icon);
        changeState(SlotState.occupied);
        if (invSlotType == InvSlotType.Inventory) {
            slotType = _currItem.slotType;    
        }
    }

    public void incQuantity(int inc)
    {
        // Example: a count of 1 shows blank text, 2 shows "2", and reaching 0 blanks the text and
        // empties the slot.
        qtyValue = qtyValue + inc;
        qty.text = qtyValue.ToString();
        if (qtyValue <= 1)
        {
            qty.text = string.Empty;
        }
        if (qtyValue <= 0)
        {
            changeState(SlotState.empty);
        }
    }

    public void setQuantity(int desiredQty)
    {

        if (invSlotType == InvSlotType.Inventory) {
            qtyValue = desiredQty;
            qty.text = qtyValue.ToString();
            if (qtyValue <= 1) {
                qty.text = string.Empty;
            }
            if (qtyValue <= 0) {
                changeState(SlotState.empty);
            }
        } else {
            // Non-inventory slots always hold exactly one and keep their text unchanged.
            qtyValue = 1;
        }

    }

    public void sellButton() {
        AudioManager.Instance.playClip(AudioClip.sell);
        // Removes first, then reads the cost: emptying the slot leaves the occupied references
        // set, so the price is still there. The removal decrements the first slot with this type
        // and ID, which may be another slot holding the same weapon ID.
        InventoryManager.Instance.RemoveItem(occupiedItemType, occupiedItemID, true);

        float cost = 0f;
        if (occupiedItemType == ItemType.weapon) {
            cost = occupiedWeapon.cost;
        } else if (occupiedItemType == ItemType.equipment) {
            cost = occupiedEquipment.cost;
        } else {
            cost = occupiedItem.cost;
        }

        // The full cost is credited, then the label is refreshed.
        GameManager.Instance.pesos = GameManager.Instance.pesos + cost;
        InventoryController.Instance.RefreshPesosText();
    }
}
