using UnityEngine;

//describes the slot state of the player
public enum SlotState
{
    /// <summary>
    /// empty is last, so the default slot state is locked.
    /// </summary>
    locked,
    lockedWithButton,
    occupied,
    empty
}
