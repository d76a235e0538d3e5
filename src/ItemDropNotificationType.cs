using UnityEngine;

//this script shows up the peso sans icon and item icon when an item is found in battle or awarded from a quest
public enum ItemDropNotificationType
{
    /// <summary>
    /// item is the zero value, the default for unset notification fields.
    /// </summary>
    item,
    peso
}
