using UnityEngine;

//this script is used to store the cooldown of items to deactivate when the cooldown's turn count is finished
[System.Serializable]
public struct ItemCooldown
{
    public int id;
    /// <summary>
    /// This is an absolute turn number, not turns remaining; compare it with the current turn.
    /// </summary>
    public int nextAvailableTurn;
}
