using UnityEngine;

//this script identifies the size of enemies to be used for fights and some skills
public enum EnemySize
{
    /// <summary>
    /// Ordered small to large, so a higher number means a bigger enemy.
    /// </summary>
    small,
    medium,
    large
}
