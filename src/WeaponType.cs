using UnityEngine;

//this script is used to identify the type of weapon the item is for skills and items for summoning dark thorns (shields)
public enum WeaponType
{
    /// <summary>
    /// shield counts as a weapon type; onehander is the zero default.
    /// </summary>
    onehander, twohander, rod, claw, pistol, rifle, shotgun, shield
}
