/*
 * Serializable data records for the inventory: basic items, weapons and equipment keyed by ID with
 * an icon resource name, a cost and a grade; shop entries tying an ID to an NPC and an amity
 * threshold; and drop entries with a chance. Only Item implements IItemable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class Item: IItemable
{
    public int ID;
    public string name;
    public string description;
    /// <summary>
    /// Sprite name loaded with Resources.Load when a slot shows the item; the same holds for Weapon
    /// and Equipment.
    /// </summary>
    public string icon;
    public ItemType itemType;
    /// <summary>
    /// Credited in full to pesos when sold from a slot.
    /// </summary>
    public float cost;
    public ItemGrade itemGrade;

    public int cooldown;

    [Header("Consumables Use this")]
    public float boostHP = 0f;
    public float boostMP = 0f;
    public float boostHPPerc = 0f;
    public float boostMPPerc = 0f;

    public void getItem()
    {
    }
}

[System.Serializable]
public class Weapon {
    public int ID;
    public string name;
    public string description;
    public string icon;
    public float cost;
    public ItemGrade itemGrade;

    public SlotType slotType;
    public WeaponType weaponType;
    /// <summary>
    /// Its atkMin, atkMax, def and crit tell weapons with one ID apart in RemoveExactWeapon.
    /// </summary>
    public ItemStat itemStat;
}

[System.Serializable]
public class Equipment {
    public int ID;
    public string name;
    public string description;
    public string icon;
    public float cost;
    public ItemGrade itemGrade;

    public SlotType slotType;
    public EquipmentType equipmentType;
    public ItemStat itemstat;
}

[System.Serializable]
public class ShopItem {
    public string npcOwner;
    public int id;
    [Header("How much NPC amity needed for this item to show up in the shop")]
    public int requiredAmity;
}

[System.Serializable]
public class ShopWeapon {
    public string npcOwner;
    public int id;
    [Header("How much NPC amity needed for this item to show up in the shop")]
    public int requiredAmity;
}

[System.Serializable]
public class ShopEquipment {
    public string npcOwner;
    public int id;
    [Header("How much NPC amity needed for this item to show up in the shop")]
    public int requiredAmity;
}

[System.Serializable]
public class ItemDrop
{
    public int ID;
    public ItemType itemType;

    /// <summary>
    /// Probability from 0 to 1; the Range attribute limits it to that span in the Inspector.
    /// </summary>
    [Range(0f, 1f)]
    public float chances;
}
