/*
 * Keeps the player's owned basic items, weapons and equipment in lists and mirrors them into the
 * slots list, whose GameObjects each carry an InventorySlot. Basic items stack by ID in one slot,
 * while each weapon or equipment takes a slot of its own. The addItem overloads pick a slot, raise
 * its count and then record ownership; removal lowers a slot's count and drops a matching owned
 * entry, so lists and slots stay in step only when both sides are changed together. LoadInventory
 * replays saved lists through addItem after a delay, and SpawnPlacedItem drops a pickup into the
 * world.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class InventoryManager : MonoBehaviour
{

    private static InventoryManager _instance;

    public List<GameObject> slots = new List<GameObject>();
    public List<Item> itemsOwned = new List<Item>();
    public List<Weapon> weaponsOwned = new List<Weapon>();
    public List<Equipment> equipmentsOwned = new List<Equipment>();

    public List<Item> itemsDB = new List<Item>();
    public List<Weapon> weaponsDB = new List<Weapon>();
    public List<Equipment> equipmentsDB = new List<Equipment>();

    public List<ShopItem> shopItems = new List<ShopItem>();
    public List<ShopWeapon> shopWeapons = new List<ShopWeapon>();
    public List<ShopEquipment> shopEquipment = new List<ShopEquipment>();

    public static InventoryManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<InventoryManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Removes the first owned weapon whose ID, atkMin, atkMax, def and crit all match the given
    /// one, so two copies with different stats are told apart. Only the owned list changes; no slot
    /// is updated. With no match exactWeapon stays null and Remove finds nothing to remove.
    /// </summary>
    public void RemoveExactWeapon(Weapon weapon) {
        Debug.Log("Remove Exact weapon supports customized: atk, def, crit");

        List<Weapon> newWeaponsOwned = weaponsOwned.Where(x => x.ID == weapon.ID).ToList();
        Weapon exactWeapon = null;
        for (int i = 0; i < newWeaponsOwned.Count(); i++) {
            if (weapon.itemStat.atkMin != newWeaponsOwned[i].itemStat.atkMin) {
                continue;
            }
            if (weapon.itemStat.atkMax != newWeaponsOwned[i].itemStat.atkMax) {
                continue;
            }
            if (weapon.itemStat.def != newWeaponsOwned[i].itemStat.def) {
                continue;
            }
            if (weapon.itemStat.crit != newWeaponsOwned[i].itemStat.crit) {
                continue;
            }
            exactWeapon = newWeaponsOwned[i];
            break;
        }

        weaponsOwned.Remove(exactWeapon);
    }

    public void RemoveItem(ItemType itemType, int _id) {
        RemoveItem(itemType, _id, true);
    }

    /// <summary>
    /// Precondition when applySlotRemoval is true: a slot holding this type and ID must exist,
    /// since the first one found is decremented without a null check.
    /// </summary>
    public void RemoveItem(ItemType itemType, int _id, bool applySlotRemoval) {
        if (applySlotRemoval) {
            GameObject slot = getFirstOccupiedSlot(itemType, _id);
            InventorySlot inventorySlot = slot.GetComponent<InventorySlot>();
            inventorySlot.incQuantity(-1);    
        }

        // Takes the first weapon with this ID whatever its stats; RemoveExactWeapon is the
        // stat-matching variant.
        if (itemType == ItemType.weapon) {
            Weapon weapon = weaponsOwned.Where(x => x.ID == _id).FirstOrDefault();
            weaponsOwned.Remove(weapon);
        } else if (itemType == ItemType.equipment) {
            Equipment equipment = equipmentsOwned.Where(x => x.ID == _id).FirstOrDefault();
            equipmentsOwned.Remove(equipment);
        } else {
            Debug.Log("InventoryManager.RemoveItem:" + _id);
            Item item = itemsOwned.Where(x => x.ID == _id).FirstOrDefault();
            itemsOwned.Remove(item);
        }
    }
    
    // form inventory
    public void addItem(Item _currentItem, bool shouldProcess)
    {
        // The inner call never reports to quests. Reporting happens here, once, after the slot
        // update, and only for a unit that found a slot.
        int owned = itemsOwned.Count;
        addItem(_currentItem, false, false);
        // Growth of the owned list is the signal that the unit was added, e.g. 3 entries before
        // and 4 after; a full inventory leaves the count unchanged.
        if (shouldProcess && itemsOwned.Count > owned) {
            QuestManager.Instance.ProcessQuestItem(ItemType.basic, _currentItem.ID);
        }
    }

    // used at the beginning of the game to add existing items
    public void addItem(Item _currentItem, bool addToMenuOnly, bool shouldProcess) {

        // Items stack. The first unit takes an empty slot, and later units raise that slot's
        // count. The quantity is read before adding; a unit already owned but shown in no slot
        // (addToMenuOnly) takes an empty slot too.
        int qty = Instance.QTYInInventory(_currentItem.itemType, _currentItem.ID);
        GameObject occupiedSlot = getFirstOccupiedSlot(_currentItem.itemType, _currentItem.ID);
        // Example: the first potion finds qty 0, takes an empty slot and sets its count to 1; the
        // second finds qty 1 and the occupied slot, so that slot goes to 2 and no new slot is
        // used.
        if (qty == 0 || occupiedSlot == null) {
            GameObject slot = getFirstEmptyOrLockedSlot(SlotState.empty);
            // With no empty slot the full-inventory canvas is shown and the method returns before
            // the owned list is touched, so the unit is not recorded.
            if (slot == null) {
                InventoryController.Instance.InventoryFull();
                return;
            }
            InventorySlot iS = slot.GetComponent<InventorySlot>();
            iS.setItem(_currentItem);
            iS.incQuantity(1);
        } else {
            InventorySlot iS = occupiedSlot.GetComponent<InventorySlot>();
            iS.incQuantity(1);
        }

        if (!addToMenuOnly) {
            itemsOwned.Add(_currentItem);    
        }
    }

    // form inventory
    public void addItem(Weapon _currentItem, bool shouldProcess)
    {
        int owned = weaponsOwned.Count;
        addItem(_currentItem, false, false);
        if (shouldProcess && weaponsOwned.Count > owned) {
            QuestManager.Instance.ProcessQuestItem(ItemType.weapon, _currentItem.ID);
        }
    }

    // used at the beginning of the game to add existing items
    public void addItem(Weapon _currentItem, bool addToMenuOnly, bool shouldProcess) {
        // Weapons never stack: each one takes its own empty slot with a count of 1, even when a
        // weapon with the same ID is already shown.
        GameObject slot = getFirstEmptyOrLockedSlot(SlotState.empty);
        if (slot == null) {
            InventoryController.Instance.InventoryFull();
            return;
        }

        InventorySlot iS = slot.GetComponent<InventorySlot>();
        iS.setItem(_currentItem);
        iS.incQuantity(1);

        if (!addToMenuOnly) {
            weaponsOwned.Add(_currentItem);
        }        
    }

    // form inventory
    public void addItem(Equipment _currentItem, bool shouldProcess)
    {
        int owned = equipmentsOwned.Count;
        addItem(_currentItem, false, false);
        if (shouldProcess && equipmentsOwned.Count > owned) {
            QuestManager.Instance.ProcessQuestItem(ItemType.equipment, _currentItem.ID);
        }
    }

    // used at the beginning of the game to add existing items
    public void addItem(Equipment _currentItem, bool addToMenuOnly, bool shouldProcess) {
        // Same rule as weapons: one slot per piece of equipment, never stacked.
        GameObject slot = getFirstEmptyOrLockedSlot(SlotState.empty);
        if (slot == null) {
            InventoryController.Instance.InventoryFull();
            return;
        }
        InventorySlot iS = slot.GetComponent<InventorySlot>();
        iS.setItem(_currentItem);
        iS.incQuantity(1);

        if (!addToMenuOnly) {
            equipmentsOwned.Add(_currentItem);
        }        
    }

    // used when item seller 
    public void removeItem (Item _currentItem, InventorySlot _inventorySlot) {
        _inventorySlot.incQuantity(-1);
        itemsOwned.Remove(_currentItem);
    }

    /// <summary>
    /// Scans slots in list order, so that order decides where new entries appear; any SlotState can
    /// be sought despite the name, and null means none matches.
    /// </summary>
    public GameObject getFirstEmptyOrLockedSlot(SlotState desiredState)
    {
        foreach (GameObject iS in slots)
        {
            InventorySlot invSlot = iS.GetComponent<InventorySlot>();
            if (invSlot.slotState == desiredState)
            {
                return iS;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the earliest match in list order, so when several slots hold the same type and ID,
    /// such as two weapons sharing an ID, removal always hits the first.
    /// </summary>
    public GameObject getFirstOccupiedSlot(ItemType _itemType, int _id)
    {
        foreach (GameObject iS in slots)
        {
            InventorySlot invSlot = iS.GetComponent<InventorySlot>();
            if (invSlot.slotState == SlotState.occupied && 
                invSlot.occupiedItemType == _itemType &&
                invSlot.occupiedItemID == _id) {
                return iS;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts owned entries with the ID in the list chosen by type: basic, consumable and usable
    /// share itemsOwned; any other type gives 0.
    /// </summary>
    public int QTYInInventory(ItemType desiredItemType, int desiredID)
    { 
        int qty = 0;
        if (desiredItemType == ItemType.basic || desiredItemType == ItemType.consumable || desiredItemType == ItemType.usable) {
            qty = itemsOwned.Where(l => l.ID == desiredID).Count();
        }

        if (desiredItemType == ItemType.weapon) {
            qty = weaponsOwned.Where(l => l.ID == desiredID).Count();
        }

        if (desiredItemType == ItemType.equipment) {
            qty = equipmentsOwned.Where(l => l.ID == desiredID).Count();
        }

        return qty;
    }

    public void LoadInventory() {
        // Delays the load by 1.5 seconds through a coroutine, counted in scaled game time by
        // WaitForSeconds.
        StartCoroutine(LoadInventory(1.5f));
    }

    IEnumerator LoadInventory(float secondsDelay) {
        yield return new WaitForSeconds(secondsDelay);

        // shouldProcess is false so restoring a save reports nothing to quests. Entries are
        // appended to the owned lists, not replacing them, so this should run once, on an empty
        // inventory.
        for (int inc = 0; inc < _GameSaveLoad.Instance.myData._iUser.itemsOwned.Count; inc++) {
            // add our item in our list
            addItem(_GameSaveLoad.Instance.myData._iUser.itemsOwned[inc], false);
        }

        for (int inc = 0; inc < _GameSaveLoad.Instance.myData._iUser.weaponsOwned.Count; inc++) {
            // add our item in our list
            addItem(_GameSaveLoad.Instance.myData._iUser.weaponsOwned[inc], false);
        }       

        for (int inc = 0; inc < _GameSaveLoad.Instance.myData._iUser.equipmentsOwned.Count; inc++) {
            // add our item in our list
            addItem(_GameSaveLoad.Instance.myData._iUser.equipmentsOwned[inc], false);
        }
    }

    public void SpawnPlacedItem(ItemType itemType, int ID, Vector3 position) {
        // Loads the ItemPickup prefab from a Resources folder, places it, then tells its
        // ItemPickup which type and ID it represents.
        GameObject itemPickup = (GameObject)Instantiate(Resources.Load("ItemPickup"));
        itemPickup.transform.position = position;
        ItemPickup scriptItemPickup = itemPickup.GetComponent<ItemPickup>();
        scriptItemPickup.SetItem(itemType, ID);
    }

}
