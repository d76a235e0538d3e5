using UnityEngine;

//this script is for read only player info in inventory

public enum InvSlotType
{
    /// <summary>
    /// Inventory is zero, the value an unset InvSlotType field takes.
    /// </summary>
    Inventory,
    Equipment

}
