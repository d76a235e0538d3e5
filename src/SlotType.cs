using UnityEngine;

//this script is used to identify where each slot is for an item to put it in the right spot in sorting
public enum SlotType
{
    /// <summary>
    /// weapon is zero, the value unset SlotType fields take.
    /// </summary>
    weapon, weapon1, weapon2, necklace, head, hands, body, belt, ring, ring2, legs, notequippable
}
