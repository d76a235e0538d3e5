using UnityEngine;

//this script is used to identify what is the equipment kind of clothes
public enum EquipmentType
{
    /// <summary>
    /// The names differ from SlotType (hat and helmet against head), so the numbers do not match.
    /// </summary>
    clothes, lightarmor, heavyarmor, hat, helmet, handarmor, legarmor, ring, necklace, belt
}
