using UnityEngine;

//this script is used to identify the type of an enemy wave
public enum WaveType
{
    /// <summary>
    /// Same members and order as EnemyType, so their numbers line up, but the two are separate
    /// types.
    /// </summary>
    normal,
    miniboss,
    boss
}
