using UnityEngine;

//this script is used to idetify what item type each item IS
public enum ItemType
{
    /// <summary>
    /// None is last rather than zero, so an unset ItemType reads as basic.
    /// </summary>
    basic,
    usable,
    consumable,
    weapon,
    equipment,
    None
}
