/*
 * Lets an inventory or equipment UI slot be dragged, dropped or clicked to move its item. The drag
 * handlers lift the owning panel's sorting, move the rect with the pointer, then restore sorting
 * and call checkDrop, which raycasts under the mouse and routes to dropItemInEmpty, swapSlots or
 * the bazaar weapon box. Moves copy item and quantity between InventorySlot components while
 * keeping each slot's adventurer (reached through ep) and InventoryManager's owned lists in step
 * through equip, unequip, add and remove calls. Clicking an equipped weapon or equipment sends it
 * back to the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerClickHandler
{
    private Canvas canvas;
    /// <summary>
    /// The InventorySlot on this same object; every handler reads and changes the item through it,
    /// so both components must sit on one GameObject.
    /// </summary>
    private InventorySlot inventorySlot;
    private bool isDraggable = true;
    private RectTransform rt;
    /// <summary>
    /// Local position captured once in Start; every drop snaps the rect back here because items
    /// move between slots as data, not by moving this object.
    /// </summary>
    private Vector3 originalPosition;

    void Start()
    {
        inventorySlot = GetComponent<InventorySlot>();
        rt = GetComponent<RectTransform>();
        originalPosition = rt.localPosition;
    }

    /// <summary>
    /// A click acts only on an occupied weapon or equipment slot outside the inventory: the item is
    /// unequipped from that slot's adventurer, the slot is emptied, and the item is handed to
    /// addItem with false.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if(inventorySlot.slotState == SlotState.empty)
        {
            return;

        }
        if((inventorySlot.occupiedItemType == ItemType.weapon || inventorySlot.occupiedItemType == ItemType.equipment) == false)
        {
            return;
        }
        if(inventorySlot.invSlotType == InvSlotType.Inventory)
        {
            return;
        }
        // With no free inventory slot the item stays equipped.
        if (InventoryManager.Instance.getFirstEmptyOrLockedSlot(SlotState.empty) == null)
        {
            InventoryController.Instance.InventoryFull();
            return;
        }
        ItemType selectType;
        Weapon occupiedWeapon = null;
        Equipment occupiedEquipment = null;
        Item occupiedItem = null;
        int selectQty;
        if (inventorySlot.occupiedItemType == ItemType.weapon)
        {
            occupiedWeapon = inventorySlot.occupiedWeapon;
            selectType = ItemType.weapon;
            selectQty = inventorySlot.qtyValue;
            this.inventorySlot.ep.adventurer.unequip(this.inventorySlot.occupiedWeapon);
        }
        else if(inventorySlot.occupiedItemType == ItemType.equipment)
        {
            occupiedEquipment = inventorySlot.occupiedEquipment;
            selectType = ItemType.equipment;
            selectQty = inventorySlot.qtyValue;
            this.inventorySlot.ep.adventurer.unequip(this.inventorySlot.occupiedEquipment);
        }
        else
        {
            occupiedItem = inventorySlot.occupiedItem;
            selectType = ItemType.basic;
            selectQty = inventorySlot.qtyValue;
        }
        this.inventorySlot.changeState(SlotState.empty);
        // The item type is read again after the slot is emptied, so what changeState clears
        // decides whether the item is returned here.
        if (inventorySlot.occupiedItemType == ItemType.weapon)
        {
            InventoryManager.Instance.addItem(occupiedWeapon, false);
        }
        if (inventorySlot.occupiedItemType == ItemType.equipment)
        {
            InventoryManager.Instance.addItem(occupiedEquipment, false);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isDraggable)
            return;
        // Hides the tooltip menu when a drag starts; nothing in these handlers shows it again.
        ToolTipCanvasController.Instance.toggleMenu(false);
        print("Begin Drag on :" + gameObject.name);
        // The panel that owns the slot gets sorting value 100 during the drag and 0 again in
        // OnEndDrag, and SetAsLastSibling makes the slot draw after its siblings so neighbouring
        // slots do not cover it.
        if (this.inventorySlot.invSlotType == InvSlotType.Equipment)
        {
            EquipmentController.Instance.SetCanvasSorting(100);
        }
        if(this.inventorySlot.invSlotType == InvSlotType.Inventory)
        {
            InventoryController.Instance.SetCanvasSorting(100);
        }
        rt.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDraggable)
            return;
        // Follows the pointer's screen position on each drag event; checkDrop restores the
        // original local position.
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDraggable)
            return;
        if (this.inventorySlot.invSlotType == InvSlotType.Equipment)
        {
            EquipmentController.Instance.SetCanvasSorting(0);
        }
        if(this.inventorySlot.invSlotType == InvSlotType.Inventory)
        {
            InventoryController.Instance.SetCanvasSorting(0);
        }
        checkDrop();

    }

    /// <summary>
    /// Raycasts every UI element under the current mouse position and handles each hit in turn, so
    /// one drop can reach more than one target if several match.
    /// </summary>
    public void checkDrop()
    {
        bool returnToStart = true;
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, raycastResults);
        foreach (RaycastResult ray in raycastResults)
        {
            // Targets are found by GameObject name: a name containing "slot" marks a slot, and one
            // with the same name as this object is skipped as the source itself.
            if (ray.gameObject.name.Contains("slot") & ray.gameObject.name != gameObject.name)
            {
                InventorySlot newInvSlot = ray.gameObject.GetComponent<InventorySlot>();
                // Locked slots ignore drops; empty slots take the item after checks, and occupied
                // slots go to swapSlots.
                if (newInvSlot.slotState != SlotState.locked)
                {
                    if (newInvSlot.slotState == SlotState.empty)
                    {
                        UnityEngine.Debug.Log("hard coded block out of weapon2");
                        // Empty weapon2 slots never accept a drop, while an occupied weapon2 slot
                        // can still be reached through swapSlots.
                        if (newInvSlot.slotType == SlotType.weapon2)
                        {
                            returnToStart = true;
                        }
                        else
                        {
                            if (verifyRequirements(newInvSlot) == true)
                            {
                                dropItemInEmpty(newInvSlot);
                            }
                        }
                    }
                    else if (newInvSlot.slotState == SlotState.occupied)
                    {
                        swapSlots(newInvSlot);
                    }
                }
            }
            else if (ray.gameObject.name.Contains("weapBox") && this.inventorySlot.occupiedItemType == ItemType.weapon && BazaarCanvasController.Instance.weaponInBox == null)
            {
                UnityEngine.Debug.Log("Dropped item into bazaar container");
                BazaarCanvasController.Instance.SetWeaponBox(this.inventorySlot.occupiedWeapon);
                this.inventorySlot.changeState(SlotState.empty);
                this.inventorySlot.setQuantity(0);
            }
        }
        // returnToStart is never cleared, so the rect always snaps back and the visible result of
        // a drop comes from the slots' contents changing.
        if (returnToStart)
        {
            rt.localPosition = originalPosition;
        }
    }

    /// <summary>
    /// Inventory targets accept anything. For equipment targets, two slot types whose names contain
    /// "weapon" pass only when the target adventurer's baseStats.weaponType equals the dragged
    /// weapon's; any other pair must be the same slot type. Example: weapon2 onto another
    /// weapon-named slot depends on weaponType, while an equipment piece needs an identical slot
    /// type.
    /// </summary>
    private bool verifyRequirements(InventorySlot _newInvSlot)
    {
        if (_newInvSlot.invSlotType == InvSlotType.Equipment)
        {
            if (this.inventorySlot.slotType.ToString().Contains("weapon") && _newInvSlot.slotType.ToString().Contains("weapon"))
            {
                if (_newInvSlot.ep.adventurer.baseStats.weaponType == this.inventorySlot.occupiedWeapon.weaponType)
                {
                    return true;
                }
                return false;
            }
            else if(this.inventorySlot.slotType != _newInvSlot.slotType)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Equal types match, and any two types whose names contain "weapon" also match, such as
    /// weapon2 with another weapon-named type.
    /// </summary>
    private bool DoSlotTypesMatch(SlotType st1, SlotType st2)
    {
        if(st1 == st2)
        {
            return true;
        }
        if(st1.ToString().Contains("weapon") && st2.ToString().Contains("weapon"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Swaps are allowed only into equipment slots of a matching type; the target adventurer's
    /// checkCanEquip then judges the dragged item, with the weapon or equipment field picked by
    /// what the target currently holds. An inventory target always refuses, so two occupied
    /// inventory slots never swap.
    /// </summary>
    private bool checkCanSwap(InventorySlot _newInvSlot)
    {
        bool canSwap = true;
        if (_newInvSlot.invSlotType == InvSlotType.Equipment && DoSlotTypesMatch(this.inventorySlot.slotType,_newInvSlot.slotType))
        {
            if (_newInvSlot.occupiedItemType == ItemType.weapon)//reverse the swap
            {
                canSwap = _newInvSlot.ep.adventurer.checkCanEquip(this.inventorySlot.occupiedWeapon);
            }
            else if (_newInvSlot.occupiedItemType == ItemType.equipment)
            {
                canSwap = _newInvSlot.ep.adventurer.checkCanEquip(this.inventorySlot.occupiedEquipment);
            }
        }
        else
        {
            canSwap = false;
        }
        return canSwap;
    }

    /// <summary>
    /// Exchanges two occupied slots: capture the dragged item and quantity, empty the source and
    /// refill it with the target's item, empty the target, then refill the target with the captured
    /// item and quantity.
    /// </summary>
    private void swapSlots(InventorySlot _newInvSlot)
    {
        if (!checkCanSwap(_newInvSlot)) //if it can't swap, abort
        {
            return;
        }

        ItemType selectType;
        Weapon occupiedWeapon = null;
        Equipment occupiedEquipment = null;
        Item occupiedItem = null;
        int selectQty;
        // Captured first because the source slot is refilled with the target's item below.
        if (this.inventorySlot.occupiedItemType == ItemType.weapon)
        {
            occupiedWeapon = this.inventorySlot.occupiedWeapon;
            selectType = ItemType.weapon;
            selectQty = this.inventorySlot.qtyValue;
        }
        else if(this.inventorySlot.occupiedItemType == ItemType.equipment)
        {
            occupiedEquipment = this.inventorySlot.occupiedEquipment;
            selectType = ItemType.equipment;
            selectQty = this.inventorySlot.qtyValue;
        }
        else
        {
            occupiedItem = this.inventorySlot.occupiedItem;
            selectType = ItemType.basic;
            selectQty = this.inventorySlot.qtyValue;
        }
        this.inventorySlot.changeState(SlotState.empty);

        // The target's item leaves its hero; an inventory source adds it back to the owned list,
        // and an equipment source has its own hero equip it in the source slot type.
        if (_newInvSlot.occupiedItemType == ItemType.weapon)
        {
            _newInvSlot.ep.adventurer.unequip(_newInvSlot.occupiedWeapon);
            this.inventorySlot.setItem(_newInvSlot.occupiedWeapon);
            if (this.inventorySlot.invSlotType == InvSlotType.Inventory)
                InventoryManager.Instance.weaponsOwned.Add(_newInvSlot.occupiedWeapon);
            else
                this.inventorySlot.ep.adventurer.equip(_newInvSlot.occupiedWeapon, this.inventorySlot.slotType);
        }
        else if(_newInvSlot.occupiedItemType == ItemType.equipment)
        {
            _newInvSlot.ep.adventurer.unequip(_newInvSlot.occupiedEquipment);
            this.inventorySlot.setItem(_newInvSlot.occupiedEquipment);
            if (this.inventorySlot.invSlotType == InvSlotType.Inventory)
                InventoryManager.Instance.equipmentsOwned.Add(_newInvSlot.occupiedEquipment);
            else
            {
                // The source hero's captured piece is unequipped before the incoming piece is
                // equipped, so that hero does not hold both.
                this.inventorySlot.ep.adventurer.unequip(occupiedEquipment);
                this.inventorySlot.ep.adventurer.equip(_newInvSlot.occupiedEquipment);
            }
        }
        else
        {
            this.inventorySlot.setItem(_newInvSlot.occupiedItem);
        }
        // Quantities travel with their items: the source takes the target's count here and the
        // target takes selectQty at the end.
        this.inventorySlot.setQuantity(_newInvSlot.qtyValue);
        _newInvSlot.changeState(SlotState.empty);
        if(selectType == ItemType.weapon)
        {
            // The target's old item is unequipped before the dragged one is equipped, so the hero
            // never holds both; an item dragged from the inventory then leaves its list.
            _newInvSlot.ep.adventurer.equip(occupiedWeapon, _newInvSlot.slotType);
            _newInvSlot.setItem(occupiedWeapon);
            if (this.inventorySlot.invSlotType == InvSlotType.Inventory)
                InventoryManager.Instance.RemoveItem(ItemType.weapon, occupiedWeapon.ID, false);
        }
        else if(selectType == ItemType.equipment)
        {
            _newInvSlot.ep.adventurer.equip(occupiedEquipment);
            _newInvSlot.setItem(occupiedEquipment);
            if (this.inventorySlot.invSlotType == InvSlotType.Inventory)
                InventoryManager.Instance.RemoveItem(ItemType.equipment, occupiedEquipment.ID, false);
        }
        else
        {
            _newInvSlot.setItem(occupiedItem);
        }
        _newInvSlot.setQuantity(selectQty);
    }

    /// <summary>
    /// Copies the item and quantity into the empty target and empties the source, then the target
    /// hero equips what arrived and the source hero unequips what left, adjusting
    /// InventoryManager's owned lists when the item crosses between inventory and equipment.
    /// </summary>
    private void dropItemInEmpty(InventorySlot _newInvSlot)
    {
        print("dropped into empty slot:" + _newInvSlot.gameObject.name);

        if (this.inventorySlot.occupiedItemType == ItemType.weapon)
        {
            _newInvSlot.setItem(this.inventorySlot.occupiedWeapon);
        }
        else if(this.inventorySlot.occupiedItemType == ItemType.equipment)
        {
            _newInvSlot.setItem(this.inventorySlot.occupiedEquipment);
        }
        else
        {
            _newInvSlot.setItem(this.inventorySlot.occupiedItem);
        }
        _newInvSlot.setQuantity(this.inventorySlot.qtyValue);

        // Steps below still read the source slot's occupied item and type after it is emptied
        // here, so the order of these lines matters.
        inventorySlot.changeState(SlotState.empty);
        this.inventorySlot.setQuantity(0);

        if (_newInvSlot.invSlotType == InvSlotType.Equipment)
        {
            if (this.inventorySlot.occupiedItemType == ItemType.weapon)
            {
                // A weapon is equipped and removed from the inventory list only when the hero's
                // currentStats.weaponType equals its weaponType; otherwise it is placed in the
                // slot without either step.
                if (_newInvSlot.ep.adventurer.currentStats.weaponType == this.inventorySlot.occupiedWeapon.weaponType)
                {
                    print(_newInvSlot.ep.adventurer.name);
                    _newInvSlot.ep.adventurer.equip(_newInvSlot.occupiedWeapon, _newInvSlot.slotType);

                    if (this.inventorySlot.invSlotType == InvSlotType.Inventory)
                        InventoryManager.Instance.RemoveItem(ItemType.weapon, _newInvSlot.occupiedWeapon.ID, false);
                }
            }
            else if(this.inventorySlot.occupiedItemType == ItemType.equipment)
            {
                _newInvSlot.ep.adventurer.equip(_newInvSlot.occupiedEquipment);

                if (this.inventorySlot.invSlotType == InvSlotType.Inventory)
                    InventoryManager.Instance.RemoveItem(ItemType.equipment, _newInvSlot.occupiedEquipment.ID, false);
            }  
        }
        // When the source is an equipment slot, its item is unequipped from the source hero after
        // being placed in the target, and an inventory target owns it again.
        if (this.inventorySlot.invSlotType == InvSlotType.Equipment)
        {
            if (this.inventorySlot.occupiedItemType == ItemType.weapon)
            {
                this.inventorySlot.ep.adventurer.unequip(this.inventorySlot.occupiedWeapon);
                if (_newInvSlot.invSlotType == InvSlotType.Inventory)
                    InventoryManager.Instance.weaponsOwned.Add(this.inventorySlot.occupiedWeapon);
            }
            else if(this.inventorySlot.occupiedItemType == ItemType.equipment)
            {
                this.inventorySlot.ep.adventurer.unequip(this.inventorySlot.occupiedEquipment);
                if (_newInvSlot.invSlotType == InvSlotType.Inventory)
                    InventoryManager.Instance.equipmentsOwned.Add(this.inventorySlot.occupiedEquipment);
            }
        }
    }
   
}
